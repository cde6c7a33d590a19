// The gameplay (boot, level build, run, steer, progress, game over, hole, continue,
// restart, finish, colour gate, glass, moving blocks), each played the way the example plays it.
using System.Collections.Generic;
using System.Linq;
using com.utility.zeus;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameplayTests : GameTest
{
    static int Calls(string call) => AresAdInterface.calls.Count(c => c == "[sdk] " + call);
    static List<Transform> Row(string line) => Game.levelGenerator.transform.Cast<Transform>().Where(t => t.name == line).ToList();
    static string Music => AudioManager.instance.GetComponents<AudioSource>()[0].clip.name;
    static Vector3 Cam => Game.cameraController.transform.position;
    static bool Shattered => Ball.transform.parent.Cast<Transform>().Any(t => t.name == "ShatteredBall(Clone)");

    [Fact]
    public void BootSetsUpAHighEndDeviceAndTheBackKeyExits()
    {
        Boot();

        Assert.NotNull(GameConfig.GetProduct(GameConfig.EProduct.removeAd));
        Assert.NotNull(GameObject.Find("CallbackWrapper").GetComponent<ZeusCallbackWrapper>());
        ZeusCallbackWrapper.CreateSdkManager();
        Assert.Single(GameObject.Find("CallbackWrapper").GetComponents<ZeusCallbackWrapper>());
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
        Assert.Equal(QualitySettings.names.Length - 1, QualitySettings.GetQualityLevel());
        Assert.Equal(1, Calls("submit high_device_model"));

        Run("key escape");
        Assert.Equal(1, Calls("exit"));
        Assert.True(game.Quit);
    }

    [Fact]
    public void ALowEndDeviceGetsItsStepQualityLevelsAndEvents()
    {
        SystemInfo.processorFrequency = 1800;
        PlayerPrefs.SetInt("highEnd", 0);
        game = new Runner();
        var order = Enumerable.Range(1, 150).Select(i => i == 1 ? "700" : i.ToString()).ToArray();
        Host.RegisterScene("SampleScene", () => { SampleScene.Build(); GameObject.Find("LevelGenerator").GetComponent<LevelGenerator>().levelOrder = order; });
        game.Wait(Runner.Frame);
        Assert.Equal(0.05f, Time.fixedDeltaTime);
        Assert.Equal(QualitySettings.names.Length - 2, QualitySettings.GetQualityLevel());

        Run("wait 1", "tap");
        Assert.Equal(1, Calls("submit low_device_model"));
        Assert.Equal(150 - 31, Game.levelGenerator.levelOrder.Length);
        Assert.Equal("150", Game.levelGenerator.levelOrder.Last());
        Assert.Equal("700", Game.levelGenerator.levelNumber);
        Assert.NotEmpty(Blocks("Enemy"));
        Assert.Equal(1, Calls("startLevel level_1_L"));
    }

    [Fact]
    public void ADeviceAlreadyReportedIsNotReportedAgain()
    {
        PlayerPrefs.SetInt("submit_device_model", 1);
        Boot(0.1f);
        Assert.DoesNotContain(AresAdInterface.calls, c => c.Contains("device_model"));
    }

    [Fact]
    public void LevelOneIsBuiltFromItsFile()
    {
        Boot();
        var lg = Game.levelGenerator;
        int Colour(GameObject g) => System.Array.IndexOf(lg.materials, g.GetComponent<MeshRenderer>().sharedMaterial);

        Assert.Equal("700", lg.levelNumber);
        Assert.All(Blocks("Friend"), g => Assert.Equal(0, Colour(g) % 2));
        Assert.All(Blocks("Enemy"), g => Assert.Equal(1, Colour(g) % 2));
        Assert.Single(Row("8"), t => t.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(8, Row("8").Count(t => t.localScale == Vector3.one / 3));
        Assert.All(Row("10"), t =>
        {
            Assert.True(t.CompareTag("Neutral") && t.GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(new Vector3(1, 2, 1), t.localScale);
        });
        Assert.Equal(0, Row("11").Single().GetComponent<ColorSwap>().color);
        Assert.NotNull(Row("13").Single(t => t.CompareTag("Neutral")).GetComponent<Glass>());
        Assert.Empty(Row("14"));
        Assert.Equal(new[] { 2, 1, 0, 0 }, new[] { "7", "9", "12", "15" }.Select(r => Row(r).Single(t => t.GetComponent<CustomMotion>()).GetComponent<CustomMotion>().pattern));

        Assert.Equal(Color.white, lg.materials[0].color);
        Assert.NotEqual(Color.white, lg.materials[1].color);
        Assert.NotEqual(Color.white, lg.floorMaterial.GetColor("_Color"));
        Assert.NotEqual(default, Game.cameraController.mainCam.backgroundColor);

        Assert.True(lg.finishLine.transform.position.y > Row("1")[0].position.y);
        var lines = new[] { UI.txts.line25, UI.txts.line50, UI.txts.line75 };
        Assert.All(lines, l => Assert.True(l.activeSelf));
        Assert.True(lines[0].transform.position.y < lines[1].transform.position.y && lines[1].transform.position.y < lines[2].transform.position.y);
    }

    [Fact]
    public void TapStartsARunThatClimbsAtTheLevelSpeed()
    {
        Boot();
        // At 60 fps, as startGame asks, a frame may have no physics step; a press in one still counts.
        var centre = new Vector2(540, 960);
        Host.SetPointer(true, centre); Host.Step(1 / 60f);
        Host.SetPointer(false, centre); Host.Step(1 / 60f);

        Assert.True(GameManager.isRunning);
        Assert.Equal(110 * 150 * 0.0085f * 0.02f, Game.cameraController.cameraRigidBody.velocity.y, 4);
        Assert.True(UI.txts.swipeText.gameObject.activeSelf);
        Assert.Equal(1, Calls("startLevel level_1_H"));
        var y = Cam.y;
        Run("wait 1");
        Assert.InRange(Cam.y - y, 2.7f, 2.9f);
        Assert.False(UI.panels.pnl_menu.activeSelf);
    }

    [Fact]
    public void LaterLevelsClimbAtTheSpeedOfTheirCycle()
    {
        PlayerPrefs.SetInt("lvl", 4);
        Boot();
        Run("tap");
        Assert.Equal(110 * 1.5f * 0.02f, Game.cameraController.cameraRigidBody.velocity.y, 4);
    }

    [Fact]
    public void DragSteersTheBallAndWithNoFingerItFollowsTheCamera()
    {
        Boot();
        Run("tap");
        var x = Ball.transform.position.x;
        Run("drag 200 0");
        Assert.True(Ball.transform.position.x > x + 0.5f);
        x = Ball.transform.position.x;
        Run("drag -400 0");
        Assert.True(Ball.transform.position.x < x - 0.5f);

        Run("wait 2");
        float ball = Ball.transform.position.y, cam = Cam.y;
        Run("wait 1");
        Assert.InRange(Ball.transform.position.y - ball, Cam.y - cam - 0.2f, Cam.y - cam + 0.2f);
    }

    [Fact]
    public void BarAndScoreRiseWithTheBall()
    {
        Boot();
        Run("tap", "wait 6");
        var fill = UI.imgs.img_bar.fillAmount;
        Assert.Equal(Ball.transform.position.y / UIManager.max_Y, fill, 2);
        Assert.Equal(Mathf.FloorToInt(fill * UIManager.max_Y).ToString(), UI.txts.txt_score.text);

        Run("wait 1");
        Assert.True(UI.imgs.img_bar.fillAmount > fill);
        Assert.True(int.Parse(UI.txts.txt_score.text) > Mathf.FloorToInt(fill * UIManager.max_Y));
    }

    [Fact]
    public void HittingAnEnemyEndsTheRunWithEffectsThenOffersToContinue()
    {
        Boot();
        Run("tap", "wait 4.5", "hit Enemy");

        Assert.False(GameManager.isRunning);
        Assert.False(Ball.gameObject.activeSelf);
        Assert.True(Shattered);
        Assert.Single(CameraShaker.Instance.cameraShakeInstances);
        Assert.Equal(HapticTypes.Failure, MMVibrationManager.played.Last());
        Assert.Equal(1, Calls("failLevel level_1_H"));
        Assert.Equal(0.2f, Time.timeScale);

        Run("wait 0.8");
        Assert.Equal(0.2f, Time.timeScale);
        Assert.False(UI.panels.pnl_continue.activeSelf);
        Run("wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("defeat", Music);
        Assert.True(UI.panels.pnl_continue.activeSelf);
        Assert.False(UI.panels.pnl_restart.activeSelf);
    }

    [Fact]
    public void WithoutARewardVideoTheRestartPanelShowsTheBestAndRestarts()
    {
        AresAdInterface.rewardVideo = 0;
        Boot();
        Run("tap", "wait 4.5", "hit Enemy", "wait 1.5");
        var line = (LevelGenerator.gameOverLine - 1).ToString();
        var old = Blocks("Enemy")[0];

        Assert.True(UI.panels.pnl_restart.activeSelf);
        Assert.False(UI.panels.pnl_continue.activeSelf);
        Assert.True(SaveLoadManager.getBestRecordScore() > 0);
        Assert.Equal(UI.txts.txt_score.text, SaveLoadManager.getBestRecordScore().ToString());
        Assert.Equal("BEST RECORD:" + SaveLoadManager.getBestRecordScore(), UI.txts.txt_restartBest.text);

        Run("click btn_restart", "wait 1");
        Assert.True(GameManager.isReady);
        Assert.False(GameManager.isRunning);
        Assert.Equal("0", UI.txts.txt_score.text);
        Assert.True(old == null);
        Assert.NotEmpty(Blocks("Enemy"));
        Assert.Equal(1, Calls("openIntersitialVideoAD failed"));
        Assert.True(UI.txts.bestLine.activeSelf);
        var best = UI.txts.bestLine.transform.position.y;
        Assert.True(best < Row(line)[0].position.y && best > Row((int.Parse(line) + 1).ToString())[0].position.y);
    }

    [Fact]
    public void FallingIntoAHoleEndsTheRunWithoutShattering()
    {
        Boot();
        Game.levelGenerator.holeActive = true;
        Game.levelGenerator.destroyLevel();
        Run("wait 0.1");
        var hole = Row("14").Single().GetComponent<Hole>();
        Assert.Equal(-2.049f, hole.transform.position.x, 3);
        Assert.False(hole.leftWall.gameObject.activeSelf);
        Assert.Equal(new Vector3(-1, 0, 0), hole.leftHalfCircle.localPosition);
        Assert.Equal(new Vector3(3.12f, 0.8f, 0.8f), hole.layerChanger.localScale);

        Run("enter layerChanger Enemy");
        Assert.Single(Blocks("Enemy"), g => g.layer == LayerMask.NameToLayer("HoleObstacle"));

        Run("tap", "wait 1", "enter layerChanger");
        Assert.True(Ball.touchController.inHole);
        Assert.Equal(LayerMask.NameToLayer("HolePlayer"), Ball.gameObject.layer);
        Run("leave layerChanger");
        Assert.True(GameManager.isRunning);
        Assert.False(Ball.touchController.inHole);
        Assert.Equal(LayerMask.NameToLayer("Player"), Ball.gameObject.layer);

        Run("enter layerChanger");
        Ball.transform.localPosition = new Vector3(0, Ball.transform.localPosition.y, 1f);
        Run("leave layerChanger");
        Assert.False(GameManager.isRunning);
        Assert.True(Ball.gameObject.activeSelf);
        Assert.False(Shattered);
        Assert.Equal(1, Calls("failLevel level_1_H"));
        Assert.Equal(15, LevelGenerator.gameOverLine);
        Assert.Equal(22 - 15, Game.levelGenerator.bestHeight);
    }

    [Fact]
    public void ContinueRevivesFromTheFailingLineKeepingTheBar()
    {
        Boot();
        Run("tap", "wait 6", "hit Enemy", "wait 1.5");
        Assert.Equal("10", UI.txts.txt_timer.text);
        Run("wait 2");
        Assert.Equal("8", UI.txts.txt_timer.text);
        var fill = UI.imgs.img_bar.fillAmount;
        var score = UI.txts.txt_score.text;
        var line = LevelGenerator.gameOverLine;

        Run("click btn_continue", "wait 0.5");
        Assert.Equal(1, Calls("openAwardVideoAD relive"));
        Assert.True(GameManager.isContinueUsed && GameManager.isReady);
        Assert.False(UI.panels.pnl_continue.activeSelf);
        Assert.Equal(fill, UI.imgs.img_bar.fillAmount);
        Assert.Equal(score, UI.txts.txt_score.text);
        var blocks = Game.levelGenerator.transform.Cast<Transform>().Where(t => t.name != "0").ToList();
        Assert.All(blocks, t => Assert.True(int.Parse(t.name) < line));
        var floor = Row("0").Single();
        Assert.True(floor.CompareTag("Friend"));
        Assert.Equal(new Vector3(4, 1, 1), floor.localScale);
        Assert.All(blocks, t => Assert.True(t.position.y > floor.position.y));
    }

    [Fact]
    public void NoThanksOrTheTimeRunningOutRestarts()
    {
        PlayerPrefs.SetInt("current_score", 40);
        Boot();
        Run("tap", "wait 4.5", "hit Enemy", "wait 1.5", "wait 10.1");
        Assert.True(GameManager.isReady);
        Assert.False(UI.panels.pnl_continue.activeSelf);
        Assert.Equal(40, SaveLoadManager.getCurrentScore());

        Run("tap", "wait 4.5", "hit Enemy", "wait 1.5", "click btn_noThanks", "wait 1");
        Assert.True(GameManager.isReady);
        Assert.False(UI.panels.pnl_continue.activeSelf);
        Assert.Equal(0, SaveLoadManager.getCurrentScore());
        Assert.Equal("0", UI.txts.txt_score.text);
        Assert.Equal(1, Calls("submit no_thanks"));
    }

    [Fact]
    public void TheFinishLineScoresAndMovesOnToLevelTwo()
    {
        PlayerPrefs.SetInt("best_score_record", 500);
        Boot();
        Run("tap", "wait 3", "enter FinishLine");
        var height = Mathf.FloorToInt(UIManager.max_Y);

        Assert.Equal(height, SaveLoadManager.getCurrentScore());
        Assert.Equal(500, SaveLoadManager.getBestRecordScore());
        Assert.Equal(25, SaveLoadManager.getCoin());
        Assert.Equal(0, Calls("openIntersitialVideoAD success"));
        Assert.True(VFXController.instance.victory_left.isPlaying && VFXController.instance.victory_right.gameObject.activeSelf);
        Assert.Equal("完成关卡", UI.tips.txt.text);
        Run("wait 1");
        Assert.Equal("victory", Music);
        Assert.Equal(1, SaveLoadManager.getLevel());

        Run("wait 0.7");
        Assert.Equal(2, SaveLoadManager.getLevel());
        Assert.Equal("701", Game.levelGenerator.levelNumber);
        Assert.Equal("2", UI.txts.txt_lvlStart.text);
        Assert.Equal("3", UI.txts.txt_lvlEnd.text);
        Assert.True(GameManager.isReady);

        Run("tap", "wait 1", "enter FinishLine");
        Assert.Equal(1, Calls("openIntersitialVideoAD success"));
        Assert.Equal(50, SaveLoadManager.getCoin());
        Assert.Equal(height + Mathf.FloorToInt(UIManager.max_Y), SaveLoadManager.getCurrentScore());
    }

    [Fact]
    public void TheColourGateSwapsTheBallsColourAndTheTagsPastIt()
    {
        Boot();
        var lg = Game.levelGenerator;
        Run("tap", "wait 1");
        var tags = lg.transform.Cast<Transform>().ToDictionary(t => t, t => t.tag);

        Run("enter 11");
        Assert.Equal(0, lg.playerColorIndex);
        Assert.Same(lg.materials[0], Ball.GetComponent<MeshRenderer>().sharedMaterial);
        foreach (var (t, tag) in tags.Select(p => (p.Key, p.Value)))
            Assert.Equal(int.Parse(t.name) > 11 && tag != "Neutral" ? (tag == "Friend" ? "Enemy" : "Friend") : tag, t.tag);
        Assert.Contains(Ball.transform.parent.Cast<Transform>(), t => t.name == "BallShell(Clone)");
        Run("wait 1.6");
        Assert.DoesNotContain(Ball.transform.parent.Cast<Transform>(), t => t.name == "BallShell(Clone)");

        var block = Object.FindObjectsOfType<Transform>().First(t => t.CompareTag("Enemy"));
        Run("enter 11 Enemy");
        Assert.Equal("Friend", block.tag);
        Assert.Equal("11", block.name);
        Assert.Same(lg.materials[0], block.GetComponent<MeshRenderer>().sharedMaterial);
    }

    [Fact]
    public void GlassBreaksUnderTheBallOrAFastBlock()
    {
        Boot();
        Run("tap", "wait 1");
        var glass = Row("13").Single(t => t.CompareTag("Neutral")).gameObject;
        var pieces = Row("13").Where(t => t.GetComponent<Glass>() && t != glass.transform).ToList();
        Ball.touchController.rb.velocity = new Vector3(0, 8, 0);

        Run("hit Neutral");
        Assert.True(glass == null);
        var fractured = Row("13").Single(t => t.childCount == 4);
        Assert.All(fractured.Cast<Transform>(), p => Assert.Equal(new Vector3(0, 2, 0), p.GetComponent<Rigidbody>().velocity));
        Assert.Equal(HapticTypes.LightImpact, MMVibrationManager.played.Last());

        var block = Row("17")[0].gameObject;
        Host.Collide(block, pieces[0].gameObject, new Vector3(0, 19, 0));
        Host.Collide(block, pieces[1].gameObject, new Vector3(0, 21, 0));
        Run("wait 0.1");
        Assert.True(pieces[0] != null && pieces[1] == null);
    }

    [Fact]
    public void MovingBlocksStartInViewAfterTheirDelayAndStopOnContact()
    {
        Boot();
        var motions = new[] { "12", "9", "7" }.Select(r => Row(r).Single(t => t.GetComponent<CustomMotion>()).GetComponent<CustomMotion>()).ToArray();
        var start = motions.Select(m => m.transform.position).ToArray();
        var drifting = Row("15").Single(t => t.GetComponent<CustomMotion>()).GetComponent<CustomMotion>();
        var from = drifting.transform.position;
        Run("tap");
        while (Cam.y + Game.cameraController.TopDistanceOfCameCenter < start[2].y) game.Wait(Runner.Frame);
        Run("wait 0.4");
        Assert.False(motions[2].enabled);
        Assert.Equal(start[2], motions[2].transform.position);
        Run("wait 1.6");
        Assert.All(motions, m => Assert.True(m.enabled));

        var moved = motions.Select((m, i) => m.transform.position - start[i]).ToArray();
        Assert.True(moved[0].x != 0 && moved[0].y == 0);
        Assert.True(moved[1].x != 0 && moved[1].y != 0);
        Assert.True(moved[2].x != 0 && moved[2].y != 0);
        var turn = motions[2].transform.rotation;
        Run("wait 0.5");
        Assert.True(Mathf.Abs(Quaternion.Dot(turn, motions[2].transform.rotation)) < 0.99f);

        var floor = new GameObject("floor") { tag = "Floor" };
        Host.Collide(floor, motions[1].gameObject, Vector3.zero);
        var body = motions[0].GetComponent<Rigidbody>();
        Run("hit 10 12", "wait 0.1");
        Assert.True(motions[1] != null && motions[0] == null);
        Assert.Equal(0.8f, body.drag);
        Assert.Same(Game.levelGenerator.physMats[1], body.GetComponent<Collider>().material);

        // Without a boomerang the block keeps its velocity.
        Assert.False(drifting.enabled);
        Assert.True(drifting.transform.position.y < from.y - 0.5f);
    }
}
