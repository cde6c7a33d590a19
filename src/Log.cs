/*
 * Shows Unity log messages as rows in an on-screen panel, only in debug builds. Awake picks the
 * mode once. Outside debug builds it turns the Unity logger off and hides the panel and button. In
 * a debug build with logging on, it clones the template row for every message and lets the button
 * slide the list in or out, with bHide shared by the button label and the slide direction.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Log : MonoBehaviour
{
    /// <summary>
    /// Starts true, so the first click passes false, slides the list right and labels the button
    /// Hide.
    /// </summary>
    private bool bHide = true;

    public GameObject template;
    
    public RawImage bg;

    public Transform list;

    public Button btn;

    public Text txt_btn;

    public static Log Instance { get; private set; }
    
    /// <summary>
    /// Always hides the background; the object itself is destroyed only outside debug builds.
    /// </summary>
    public void Destroy()
    {
        bg.enabled = false;
        if (!Debug.isDebugBuild)
        {
            Destroy(gameObject);
        }
    }

    void Awake()
    {
        Instance = this;
        
        if (!Debug.isDebugBuild)
        {
            Debug.unityLogger.logEnabled = false;
            btn.gameObject.SetActive(false);
            list.gameObject.SetActive(false);
        }
        else if (Debug.unityLogger.logEnabled)
        {
            Application.logMessageReceived += OnLogCallback;

            if (btn != null)
            {
                btn.onClick.AddListener(() => { ShowLogPanel(!bHide); });
            }

            // Kept across scene loads only in the logging branch, so the callback subscription and
            // the rows already collected survive a scene change.
            DontDestroyOnLoad(gameObject);
        }
    }

    private void ShowLogPanel(bool b)
    {
        bHide = b;
        SetText();
        
        StopCoroutine(PlayAnim(b));
        StartCoroutine(PlayAnim(b));
    }
    
    IEnumerator PlayAnim(bool b)
    {
        float speed = 2000;
        int dir = b ? -1 : 1;
        var pos = this.list.position;
        
        float total = 396;
        float moved = 0;
        
        // Steps once per frame until 396 units are covered; at 2000 units per second and 60 fps
        // each step is about 33 units, about 12 frames in all.
        while (moved < total)
        {
            float dis = speed * Time.deltaTime * dir;
            moved += Mathf.Abs(dis);
            
            this.list.position = new Vector2(this.list.position.x + dis, this.list.position.y);
            yield return new WaitForEndOfFrame();
        }
    }

    private void SetText()
    {
        var txt = bHide ? "Show" : "Hide";
        txt_btn.text = txt;
    }
    
    private void OnLogCallback(string InContent, string InTraceBack, LogType InType)
    {
        if (template != null)
        {
            var go = Instantiate(template);
            go.name = "log_" + Time.time.ToString();
            go.transform.SetParent(template.transform.parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.SetActive(true);

            var content = InContent;
            // Only Log and Warning get coloured text; other log types add a row with plain text.
            if (InType == LogType.Log)
            {
                content = string.Format("<color=#17C117FF>{0}</color>", InContent);
            }
            else if (InType == LogType.Warning)
            {
                content = string.Format("<color=#FF8B00FF>{0}</color>", InContent);
            }

            var text = go.GetComponentInChildren<Text>();
            text.text = content;
        }
    }
}
