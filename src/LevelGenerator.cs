/*
 * Builds one level from a semicolon-separated text table: it picks a level file from the level
 * order, reads it into a grid, picks a colour theme, and spawns one or more obstacles per filled
 * cell as children of this object. CreateLevel runs the steps in a fixed order (text grid, theme
 * colours, obstacles, player colour) because each step reads fields set by the one before. Row 0
 * is a header, and each later row becomes one horizontal line of obstacles, with row 1 at the top.
 * The static gameOverLine carries the row count into a rebuild after a continue, and
 * SwapFriendEnemy later flips tags on spawned children by row.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    /// <summary>
    /// Every object spawned for the current level, kept so destroyLevel can remove them before
    /// rebuilding.
    /// </summary>
    public List<GameObject> allObstacles;
    public int bestHeight;
    private float camHeight;
    private int colorSwapDif;
    private int currentLevel;
    private string currentTheme;
    /// <summary>
    /// Parsed level grid indexed [row, column]; row 0 holds header values such as the colour-swap
    /// digit at column 4.
    /// </summary>
    public string[,] data;
    public int data_column_length;
    private int data_line_length;
    private Dictionary<string, string> defaults = new Dictionary<string, string>();
    public GameObject finishLine;
    public Material floorMaterial;
    public GameObject[] fracturedObstacles;
    /// <summary>
    /// Static so it survives a rebuild; it is the row count of a fresh level, or the row a
    /// continued run stopped at.
    /// </summary>
    public static int gameOverLine;
    public float gap_width;
    public bool holeActive;
    public Material holeMaterial;
    public bool laserActive;
    public string levelNumber;
    /// <summary>
    /// Level file numbers in play order; SortLevels may shorten it before the first level is built.
    /// </summary>
    public string[] levelOrder;
    /// <summary>
    /// Indexed by colour index plus colorSwapDif, so even indexes spawn Friend obstacles and odd
    /// ones spawn Enemy obstacles; index 5 also carries the floor colour and height.
    /// </summary>
    public Material[] materials;
    private float obs_width;
    public GameObject[] obstacles;
    /// <summary>
    /// Number of columns to shift so that a grid wider than seven cells stays centred on the seven
    /// screen slots.
    /// </summary>
    private int offset;
    public PhysicMaterial[] physMats;
    public int playerColorIndex;
    public PlayerController playerController;
    private float screen_width;
    private float startPos_x;
    private float startPos_y;
    /// <summary>
    /// Distance between neighbouring cell centres in world units, used both across and down the
    /// grid.
    /// </summary>
    private float step;
    private Color playerColor = Color.white;
    private List<Color> themeColors;
    private float total_width;
    public bool wallActive;
    private int regularCount = 7;

    /// <summary>
    /// Called after startPos_y is set; both shaders get the same integer height, e.g. startPos_y
    /// 40.6 gives 42.
    /// </summary>
    private void AdjustPlatform()
    {
        floorMaterial.SetInt("_Height", (int)startPos_y + 2);
        materials[5].SetInt("_Height", (int)startPos_y + 2);
    }

    /// <summary>
    /// Builds the current level from scratch and tells the UI the level number and the best-height
    /// percentage.
    /// </summary>
    public void CreateLevel()
    {
        var lvl = SaveLoadManager.getLevel();
        // The saved level is 1-based and wraps around the order, e.g. with 100 entries level 101
        // maps to index 0.
        int lvl_no = (lvl - 1) % levelOrder.Length;

        allObstacles = new List<GameObject>();
        allObstacles.Clear();

        levelNumber = levelOrder[lvl_no];
        // An empty slot in the order falls back to level file 700.
        if (levelNumber == string.Empty)
        {
            levelNumber = "700";
        }

        GameManager.instance.uiManager.setLevelTexts(lvl);
        // Must run before createObstacles, which reads data; ParseColors must run before
        // setPlayerColor, which reads themeColors.
        data = getTextData(levelNumber);
        ParseColors("01");
        createObstacles(data);
        // Runs after createObstacles so the player colour uses colorSwapDif with every laser flip
        // during spawning already applied.
        setPlayerColor(data[0, 0]);
        // For 12 of 40 rows this is 30.001, and the cast gives 30; the small addition keeps float
        // error from truncating a whole percentage down by one.
        float percentage = bestHeight * 100f / data_column_length + 0.001f;
        GameManager.instance.uiManager.percentage = (int)percentage;
    }

    /// <summary>
    /// Lays out the grid geometry from the screen width, places the finish line and floor, then
    /// spawns rows 1 to gameOverLine - 1 and sets the UI marker lines as it passes their rows.
    /// </summary>
    private void createObstacles(string[,] data)
    {
        // Column 0 is not an obstacle cell, so the cell count is one less than the grid width.
        data_line_length = data.GetLength(1) - 1;
        data_column_length = data.GetLength(0);
        // With a screen 8 units wide: total 7, obstacles 1 wide, gaps 1/7, so step is about 1.143.
        this.total_width = this.screen_width / 8f * 7f;
        this.obs_width = this.total_width / this.regularCount;
        this.gap_width = (this.screen_width - this.total_width) / this.regularCount;
        // For 9 cells, (9 - 7) / 2 = 1, so cell i is drawn in slot i - 1.
        this.offset = (this.data_line_length - this.regularCount) / 2;
        this.step = this.gap_width + this.obs_width;
        this.startPos_x = this.step / 2f;
        // Integer division makes this step/2 - 3 steps, i.e. -2.5 steps from centre.
        this.startPos_x -= this.step * (this.regularCount / 2);
        this.startPos_y = this.camHeight;
        // The top row sits one grid height above the camera's half-height; after a continue the
        // height is based on the row where play stopped plus two.
        this.startPos_y += !GameManager.isContinueUsed ? this.data_column_length * this.step : (gameOverLine + 2) * this.step;

        this.placeFinishLine();
        this.AdjustPlatform();
        // From here on this is the full grid width, which is the loop bound in
        // CreateObstaclesOnALine.
        this.data_line_length = this.data_line_length + 1;
        if (!GameManager.isContinueUsed)
        {
            gameOverLine = this.data_column_length;
        }

        // Second character of header cell [0, 4] as a number; it is forced to 0 when lasers are
        // off, so colours are never shifted.
        this.colorSwapDif = ExtensionMethods.ToInt(this.data[0, 4].Substring(1, 1), "Initial colorSwapDif in CSV: " + this.levelNumber);
        if (!this.laserActive)
        {
            this.colorSwapDif = 0;
        }

        var csvType = this.data[1, 0];
        // After a continue, rows at or past the level's row count are skipped even when
        // gameOverLine is larger.
        for (int i = 1; i < gameOverLine; i++)
        {
            if (!GameManager.isContinueUsed || i < this.data_column_length)
            {
                this.CreateObstaclesOnALine(i, int.Parse(csvType.Substring(1)));
                // With 40 rows the 75, 50 and 25 markers go at rows 10, 20 and 30, half a step
                // above each row's centre.
                if (i == this.data_column_length / 4)
                {
                    GameManager.instance.uiManager.set75LineHeight(this.startPos_y - (i - 0.5f) * this.step, this.screen_width / 2f);
                }
                else if (i == (2 * this.data_column_length) / 4)
                {
                    GameManager.instance.uiManager.set50LineHeight(this.startPos_y - (i - 0.5f) * this.step, this.screen_width / 2f);
                }
                else if (i == (3 * this.data_column_length) / 4)
                {
                    GameManager.instance.uiManager.set25LineHeight(this.startPos_y - (i - 0.5f) * this.step, this.screen_width / 2f);
                }

                // With 40 rows and a best of 12, the best line goes at row 27.
                if (i == this.data_column_length - this.bestHeight - 1 && this.bestHeight > 0)
                {
                    GameManager.instance.uiManager.setBestLineHeight(this.startPos_y - (i - 0.5f) * this.step, this.playerColor, this.screen_width / 2f);
                }
            }
        }

        // After a continue, one wide Friend block is placed near the row where play stopped.
        if (GameManager.isContinueUsed)
        {
            int j = gameOverLine + 2;
            int middleColumn = (this.regularCount + 1) / 2;
            int column = 0;
            // x is 2.5 steps from startPos_x for an even grid width, 4 steps for odd; y works out
            // to camHeight + step - 1, since startPos_y already includes (gameOverLine + 2) steps.
            Vector3 pos = new Vector3(this.startPos_x + (this.data_line_length % 2 != 1 ? middleColumn - column - 1.5f : middleColumn - column) * this.step, this.startPos_y - (j - 1) * this.step - 1f);
            GameObject item = Instantiate(this.obstacles[0], pos, Quaternion.identity, transform);
            this.allObstacles.Add(item);
            item.name = column.ToString();
            item.GetComponent<MeshRenderer>().material = this.materials[this.colorSwapDif];
            item.tag = "Friend";
            item.transform.localScale = new Vector3(4f, 1f, 1f);
            item.GetComponent<Rigidbody>().mass = 4f;
        }
    }

    /// <summary>
    /// Spawns every filled cell of row j; each cell is "params@motion", where params holds 11
    /// '|'-separated fields and the optional motion part holds 9.
    /// </summary>
    public void CreateObstaclesOnALine(int j, int csvType)
    {
        for (int i = 1; i < (this.data_line_length); i++)
        {
            // Blank cells leave that slot empty.
            if (!string.IsNullOrEmpty(this.data[j, i].Trim()))
            {
                string[] strArray = ExtensionMethods.TrimSplit(this.data[j, i], '@');

                var PARAMS = ExtensionMethods.TrimSplit(strArray[0], '|');

                // An empty shape or colour index -1 also means no obstacle.
                if (PARAMS[0] == string.Empty || PARAMS[1] == "-1")
                {
                    continue;
                }

                string shape = PARAMS[0];
                int colorIndex = ExtensionMethods.ToInt(PARAMS[1], "colorIndex of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                int xScale = ExtensionMethods.ToInt(PARAMS[2], "scale.x of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                int yScale = ExtensionMethods.ToInt(PARAMS[3], "scale.y of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                int zScale = ExtensionMethods.ToInt(PARAMS[4], "scale.z of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                int angle = ExtensionMethods.ToInt(PARAMS[5], "no additional info");
                int xDisp = ExtensionMethods.ToInt(PARAMS[6], "displacement.x of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                int yDisp = ExtensionMethods.ToInt(PARAMS[7], "displacement.y of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                int zDisp = ExtensionMethods.ToInt(PARAMS[8], "displacement.z of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                int objectType = ExtensionMethods.ToInt(PARAMS[9], "objectType of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                string subObstaclesData = PARAMS[10];

                // Types 4, 5 and 6 only appear when their feature flag is on.
                if (objectType == 4 && !this.wallActive)
                {
                    continue;
                }

                if (objectType == 5 && !this.laserActive)
                {
                    continue;
                }

                if (objectType == 6 && !this.holeActive)
                {
                    continue;
                }

                // The sub-obstacle string is a square grid of colour digits: length 4 gives 2, 9
                // gives 3, and 0 or 1 gives a single obstacle; the 0.1 keeps a root such as 3 from
                // landing just under the integer.
                int columnPieceNo = (int)Mathf.Sqrt(subObstaclesData.Length + 0.1f);

                int shapeIndex = this.getShapeIndex(shape);
                // colorSwapDif is 0 or 2, so adding it keeps the parity of the colour index and
                // with it the Friend or Enemy tag.
                int subColorIndex = colorIndex + this.colorSwapDif;

                Vector3 scale = Vector3.one;
                scale.x = xScale;
                scale.y = yScale;
                scale.z = zScale;
                // Shape index 0 with unequal axis scales is swapped for prefab 13.
                if (!Mathf.Approximately(scale.x, scale.y) || !Mathf.Approximately(scale.x, scale.z))
                {
                    if (shapeIndex == 0)
                    {
                        shapeIndex = 13;
                    }
                }

                Vector3 dis = Vector3.zero;
                // Displacements are in tenths of a step; z is negated.
                dis.x = xDisp / 10f * step;
                dis.y = yDisp / 10f * step;
                dis.z = zDisp / 10f * -step;

                // A single obstacle fills the whole cell.
                if (columnPieceNo < 2)
                {
                    // With offset 1, cell 1 of row 1 sits 1.5 steps left of startPos_x, at
                    // startPos_y and z 3.5.
                    Vector3 pos = new Vector3(startPos_x + (i - offset - 1.5f) * step, startPos_y - (j - 1) * step, 3.5f) + dis;
                    GameObject item = Instantiate(this.obstacles[shapeIndex], pos, transform.rotation, transform);
                    this.allObstacles.Add(item);
                    item.name = j.ToString();
                    bool isFriend = subColorIndex % 2 == 0;
                    item.tag = isFriend ? "Friend" : "Enemy";
                    switch (objectType)
                    {
                        case 1:
                            item.GetComponent<Rigidbody>().isKinematic = true;
                            break;

                        case 2:
                            // Glass and wall obstacles use their base colour, without the swap
                            // shift.
                            subColorIndex -= this.colorSwapDif;
                            item.AddComponent<Glass>().glassType = shapeIndex;
                            item.tag = "Neutral";
                            break;

                        case 4:
                            subColorIndex -= this.colorSwapDif;
                            // Walls are one eighth of the given scale and kept inside x from
                            // -3.9074 to 3.9074.
                            scale /= 8f;
                            item.tag = "Neutral";
                            item.transform.SetPositionX(Mathf.Clamp(pos.x, -3.9074f, 3.9074f));
                            item.GetComponent<Rigidbody>().isKinematic = true;
                            break;

                        // A laser records the current shift, then toggles it between 0 and 2 for
                        // every cell spawned after it, left to right and row by row.
                        case 5:
                            item.GetComponent<ColorSwap>().color = this.colorSwapDif;
                            this.colorSwapDif = 2 - this.colorSwapDif;
                            item.tag = "Neutral";
                            // This continue moves to the next cell, so lasers and holes skip the
                            // material, scale, mass and motion steps below.
                            continue;

                        case 6:
                            item.GetComponent<Hole>().SetAppearance(scale, pos, angle);
                            item.tag = "Neutral";
                            continue;
                    }
                    // Mass grows with the scale vector's length, e.g. scale (1, 1, 1) multiplies
                    // it by about 1.73.
                    item.GetComponent<MeshRenderer>().material = this.materials[subColorIndex];
                    item.transform.Rotate(0f, 0f, angle);
                    item.transform.localScale = scale;
                    item.GetComponent<Rigidbody>().mass *= scale.magnitude;
                    // Only cells with an '@' part get scripted motion.
                    if (strArray.Length > 1)
                    {
                        string[] DINAMICS = ExtensionMethods.TrimSplit(strArray[1], '|');
                        float entryTime = ExtensionMethods.ToFloat(DINAMICS[0], "entryTime of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                        int directionXY = ExtensionMethods.ToInt(DINAMICS[1], "directionXY of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                        int directionZ = ExtensionMethods.ToInt(DINAMICS[2], "directionZ of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                        int speed = ExtensionMethods.ToInt(DINAMICS[3], "speed of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                        int friction = ExtensionMethods.ToInt(DINAMICS[4], "friction of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                        int boomerang = ExtensionMethods.ToInt(DINAMICS[5], "boomerang of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                        Vector3 avel = Vector3.zero;
                        avel.x = ExtensionMethods.ToInt(DINAMICS[6], "angularVelocity.x of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                        avel.y = ExtensionMethods.ToInt(DINAMICS[7], "angularVelocity.y of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                        avel.z = ExtensionMethods.ToInt(DINAMICS[8], "angularVelocity.z of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                        CustomMotion motion = item.AddComponent<CustomMotion>();
                        motion.setDelay(entryTime);
                        motion.setSpeedVector(speed, directionXY, directionZ);
                        motion.setAngularVelocity(avel);
                        motion.setBoomerangOrFriction(boomerang, friction);
                    }
                }
                else
                {
                    var subObs = PARAMS[10];
                    // Each piece gets 1/n of the cell's scale.
                    scale.x = scale.x / columnPieceNo;
                    scale.y = scale.y / columnPieceNo;
                    scale.z = scale.z / columnPieceNo;

                    // Centres the piece grid: with n = 2, x1 is 0.5, so piece 3 (column 1, row 1)
                    // sits a quarter step right of and a quarter step below the cell centre.
                    float x1 = (columnPieceNo - 1) / 2f;

                    for (int idx = 0; idx < subObs.Length; idx++)
                    {
                        string c = PARAMS[10].Substring(idx, 1);
                        // A "4" digit leaves that piece empty; any other digit is the piece's
                        // colour index.
                        if (c != "4")
                        {
                            subColorIndex = ExtensionMethods.ToInt(c, "colorIndex of L: " + i + " C: " + j + " in CSV: " + this.levelNumber) + this.colorSwapDif;
                            Vector3 pos = new Vector3(startPos_x + (i - offset - 1.5f) * this.step + (idx % columnPieceNo - x1) * this.step / columnPieceNo,
                                                      this.startPos_y - (j - 1) * this.step - (idx / columnPieceNo - x1) * this.step / columnPieceNo, 3.5f) + dis;

                            // Shape indexes past the prefab list use the last prefab.
                            shapeIndex = (shapeIndex >= this.obstacles.Length) ? (this.obstacles.Length - 1) : shapeIndex;

                            GameObject item = Instantiate(this.obstacles[shapeIndex], pos, transform.rotation, transform);
                            this.allObstacles.Add(item);
                            item.name = j.ToString();
                            bool isFriend = subColorIndex % 2 == 0;
                            item.tag = isFriend ? "Friend" : "Enemy";
                            switch (objectType)
                            {
                                case 1:
                                    item.GetComponent<Rigidbody>().isKinematic = true;
                                    break;

                                case 2:
                                    item.AddComponent<Glass>().glassType = shapeIndex;
                                    // Glass pieces always use material 4.
                                    subColorIndex = 4;
                                    break;
                            }
                            item.GetComponent<MeshRenderer>().material = this.materials[subColorIndex];
                            item.transform.Rotate(0f, 0f, angle);
                            item.transform.localScale = scale;
                            item.GetComponent<Rigidbody>().mass *= scale.magnitude;
                            if (strArray.Length > 1)
                            {
                                string[] DINAMICS = ExtensionMethods.TrimSplit(strArray[1], '|');
                                float entryTime = ExtensionMethods.ToFloat(DINAMICS[0], "entryTime of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                                int directionXY = ExtensionMethods.ToInt(DINAMICS[1], "directionXY of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                                int directionZ = ExtensionMethods.ToInt(DINAMICS[2], "directionZ of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                                int speed = ExtensionMethods.ToInt(DINAMICS[3], "speed of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                                int friction = ExtensionMethods.ToInt(DINAMICS[4], "friction of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                                int boomerang = ExtensionMethods.ToInt(DINAMICS[5], "boomerang of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                                Vector3 avel = Vector3.zero;
                                avel.x = ExtensionMethods.ToInt(DINAMICS[6], "angularVelocity.x of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                                avel.y = ExtensionMethods.ToInt(DINAMICS[7], "angularVelocity.y of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                                avel.z = ExtensionMethods.ToInt(DINAMICS[8], "angularVelocity.z of L: " + i + " C: " + j + " in CSV: " + this.levelNumber);
                                CustomMotion motion = item.AddComponent<CustomMotion>();
                                motion.setDelay(entryTime);
                                motion.setSpeedVector(speed, directionXY, directionZ);
                                motion.setAngularVelocity(avel);
                                motion.setBoomerangOrFriction(boomerang, friction);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys every tracked obstacle still alive, then rebuilds the level.
    /// </summary>
    public void destroyLevel()
    {
        foreach (GameObject obstacle in this.allObstacles)
        {
            if ((obstacle != null) && (obstacle.gameObject != null))
            {
                Destroy(obstacle.gameObject);
            }
        }
        this.CreateLevel();
    }

    /// <summary>
    /// Loads level text from Resources; the prefix depends on the device tier, and the "l" prefix
    /// falls back to "_".
    /// </summary>
    private string GetLevelFromResources(string levelNo)
    {
        var lvlPrefix = "_";
        if (SaveLoadManager.getHighEndDevice() == 0)
        {
            lvlPrefix = "l";
        }
        TextAsset asset = Resources.Load("Levels/" + lvlPrefix + levelNo, typeof(TextAsset)) as TextAsset;
        if (lvlPrefix == "l" && asset == null)
        {
            asset = Resources.Load("Levels/" + "_" + levelNo, typeof(TextAsset)) as TextAsset;
        }
        // If neither file exists, random levels 700 to 738 are tried until one loads, and
        // levelNumber is overwritten with the one used.
        while (asset == null)
        {
            this.levelNumber = Random.Range(700, 739).ToString("000");
            asset = Resources.Load("Levels/" + "_" + this.levelNumber, typeof(TextAsset)) as TextAsset;
        }
        return asset.text;
    }

    /// <summary>
    /// Maps a shape letter to a prefab index in obstacles; unknown letters use prefab 0.
    /// </summary>
    private int getShapeIndex(string s) {
            return s switch {
                "K" => 0,
                "C" => 1,
                "D" => 2,
                "U" => 3,
                "S" => 4,
                "H" => 5,
                "X" => 6,
                "A" => 7,
                "W" => 8,
                "Z" => 9,
                "Q" => 10,
                "G" => 11,
                "P" => 12,
                "L" => 13,
                "R" => 14,
                "E" => 15,
                _ => 0,
            };
        }

    /// <summary>
    /// In build mode the text comes from BuildManager instead of Resources.
    /// </summary>
    private string[,] getTextData(string level)
    {
        string text = ((BuildManager.isBuildModeActive) ? BuildManager.csvText : this.GetLevelFromResources(level));
        string[] lines = ExtensionMethods.TrimSplit(text, '\n');
        int length = lines.Length;
        // The first line fixes the grid width; every other line must have at least that many
        // cells.
        int columns = ExtensionMethods.TrimSplit(lines[0], ';').Length;
        string[,] cells = new string[length, columns];
        for (int i = 0; i < length; i++)
        {
            string[] lineCells = ExtensionMethods.TrimSplit(lines[i], ';');
            for (int j = 0; j < columns; j++)
            {
                // Missing cells are stored as empty strings, so later Trim and length checks never
                // see null.
                if (!string.IsNullOrEmpty(lineCells[j]))
                {
                    cells[i, j] = lineCells[j];
                }
                else
                {
                    cells[i, j] = string.Empty;
                }
            }
        }
        return cells;
    }

    public void OnLevelButtonClick() {
        SaveLoadManager.increaseLevel();
    }

    /// <summary>
    /// The argument is replaced: a new random theme is picked once each time the saved level
    /// changes, so restarting the same level keeps its colours.
    /// </summary>
    private void ParseColors(string no)
    {
        var themeNos = ExtensionMethods.TrimSplit("01,02,03,04,06,08,09,10,11,12,16,17,18", ',');
        if (currentLevel != SaveLoadManager.getLevel())
        {
            currentLevel = SaveLoadManager.getLevel();
            no = themeNos[UnityEngine.Random.Range(0, themeNos.Length)];
            currentTheme = no;
        }
        else {
            no = currentTheme;
        }

        // Build mode always uses BuildManager's theme.
        if (BuildManager.isBuildModeActive)
        {
            no = BuildManager.themeno;
        }

        themeColors = new List<Color>();

        string colors;
        try {
            // Unknown theme numbers, empty entries and lists of fewer than four colours all fall
            // back to the same four-colour list.
            if (!defaults.TryGetValue("theme_" + no, out colors))
            {
                colors = "#FFFFFF,#FF3714,#2E294E,#11191B";
            }
        } catch {
            colors = "#FFFFFF,#FF3714,#2E294E,#11191B";
        }

        colors = (colors.Length > 0) ? colors : "#FFFFFF,#FF3714,#2E294E,#11191B";
        var colorValues = ExtensionMethods.TrimSplit(colors, ',');
        
        foreach (string s in colorValues)
        {
            themeColors.Add(ExtensionMethods.ToColor(s));
        }
        if (themeColors.Count < 4)
        {
            themeColors.Clear();
            string[] defaultColors = ExtensionMethods.TrimSplit("#FFFFFF,#FF3714,#2E294E,#11191B", ',');
            foreach (string s in defaultColors)
            {
                themeColors.Add(ExtensionMethods.ToColor(s));
            }
        }


        materials[0].color = themeColors[0];
        materials[1].color = themeColors[1];

        // With four colours, materials 2 and 3 reuse colours 1 and 0.
        if (themeColors.Count > 5)
        {
            materials[2].color = themeColors[2];
            materials[3].color = themeColors[3];
        }
        else
        {
            materials[2].color = themeColors[1];
            materials[3].color = themeColors[0];
        }

        // Rounds the count down to even; with four colours the background is colour 2 and the
        // floor is colour 3.
        int n = themeColors.Count / 2 * 2;
        this.floorMaterial.SetColor("_Color", themeColors[themeColors.Count - 1]);
        this.materials[5].SetColor("_Color", themeColors[themeColors.Count - 1]);
        GameManager.instance.cameraController.mainCam.backgroundColor = themeColors[n - 2];

    }

    private void placeFinishLine()
    {
        var lastPos = this.finishLine.transform.position;
        var finPos = (Vector2.up) * this.startPos_y + Vector2.up * 4;
        Vector3 position = finPos;
        position.z = lastPos.z;
        this.finishLine.transform.position = position;
        UIManager.max_Y = this.startPos_y + 3;
    }

    /// <summary>
    /// Zeroes only the local z.
    /// </summary>
    public void PreserveZ(Transform transform)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
    }

    /// <summary>
    /// The player colour index is the final colour shift, so a shift of 0 uses theme colour 0 and a
    /// shift of 2 uses theme colour 2.
    /// </summary>
    private void setPlayerColor(string s) {
        playerColorIndex = colorSwapDif;
        this.playerColor = themeColors[playerColorIndex];
        this.playerController.setColorAndShape(playerColor, playerColorIndex);
    }

    /// <summary>
    /// On device level 0, drops the 1-based positions in removedLevels from the order; the list
    /// must be ascending, as only the next unremoved entry is compared.
    /// </summary>
    private void SortLevels()
    {
        int[] removedLevels = new int[] { 2, 3, 4, 5, 6, 8, 9, 33, 34, 35, 38, 40, 47, 59, 61, 77, 81, 86, 88, 89, 95, 114, 118, 122, 126, 129, 134, 135, 140, 142, 145 };
        if (SaveLoadManager.getDeviceLevel() == 0)
        {
            List<string> list = new List<string>();
            int removed = 0;
            for (int i = 0; i < levelOrder.Length; i++)
            {
                if (removed < removedLevels.Length)
                {
                    // Position i is skipped when it equals the current entry minus one, e.g. i = 1
                    // for entry 2, and the next entry is checked from then on.
                    if (i != removedLevels[removed] - 1)
                    {
                        list.Add(levelOrder[i]);
                    }
                    else
                    {
                        removed++;
                    }
                }
                else
                {
                    list.Add(levelOrder[i]);
                }
            }
            levelOrder = list.ToArray();
        }
    }

    /// <summary>
    /// camHeight must be read before CreateLevel, and SortLevels must run first so the level index
    /// points into the shortened order.
    /// </summary>
    public void Start()
    {
        this.camHeight = GameManager.instance.cameraController.mainCam.orthographicSize;
        // Orthographic size is half the view height, so this is the full view width in world
        // units.
        this.screen_width = GameManager.instance.cameraController.mainCam.orthographicSize * 2f * GameManager.instance.cameraController.mainCam.aspect;
        this.SortLevels();
        this.CreateLevel();
        GameManager.instance.FirstLaunchProcess();
    }

    /// <summary>
    /// Fills the theme colour lists before Start calls ParseColors.
    /// </summary>
    void Awake()
    {
        defaults.Add("theme_00", "#FFFFFF,#E6D20C,#232323,#522288");
        defaults.Add("theme_01", "#FFFFFF,#FFCE00,#92F0FF,#527FFF");
        defaults.Add("theme_02", "#FFFFFF,#EFE922,#380589,#DA0037");
        defaults.Add("theme_03", "#FFFFFF,#15D328,#FF00E1,#232323");
        defaults.Add("theme_04", "#FFFFFF,#FF65DF,#BBE333,#35393C");
        defaults.Add("theme_06", "#FFFFFF,#EFE922,#1F47CC,#150366");
        defaults.Add("theme_08", "#FFFFFF,#5920F6,#DC335E,#232323");
        defaults.Add("theme_09", "#FFFFFF,#D52300,#522288,#232323");
        defaults.Add("theme_10", "#FFFFFF,#EEE10C,#BB1CAB,#313131");
        defaults.Add("theme_11", "#FFFFFF,#F3342C,#FA6921,#232323");
        defaults.Add("theme_12", "#FFFFFF,#E6D20C,#232323,#522288");
        defaults.Add("theme_16", "#FFFFFF,#E51500,#3ED2FF,#232323");
        defaults.Add("theme_17", "#FFFFFF,#F9D500,#1C1C1C,#ED4B0C");
        defaults.Add("theme_18", "#FFFFFF,#232323,#FFE533,#E50607");
    }

    /// <summary>
    /// Flips Friend and Enemy tags on children from rows below curLine, leaving Neutral ones alone.
    /// </summary>
    public void SwapFriendEnemy(int curLine) {
        // Binary search for the first child whose name, a row number, is greater than curLine;
        // this relies on children being in row order, as spawning creates them.
        int low = 0, high = (transform.childCount - 1);
        while (low <= high)
        {
            int mid = low + (high - low) / 2;
            if (transform.GetChild(mid).name.ToInt("no additional info") > curLine)
                high = mid-1;
            else 
                low = mid+1;
                
        }

        // E.g. children named 1, 1, 2, 3, 3 with curLine 2 give low 3, so both row-3 children
        // flip.
        for (int i = low; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).CompareTag("Neutral"))
            {
                transform.GetChild(i).tag = transform.GetChild(i).CompareTag("Friend") ? "Enemy": "Friend";
            }
        }
    }
}
