/*
 * Pause page built on GUIPage. Enabling it stops the timer and locks navigation. Disabling it
 * restarts the timer and re-enables tank movement and turret aiming on the main camera's parent.
 * Start fills two button handlers: index 0 resumes and index 1 restarts the round, and each ends
 * by flipping enabled, which runs OnDisable. Draw adds a footer hint drawn twice, a black copy
 * offset two pixels as a shadow under the white one.
 */
using UnityEngine;

public delegate void OnBoostStart();

public class PauseMenu:GUIPage 
{
    public GUIStyle FooterStyle;
    public Rect FooterRect;

    public static PauseMenu Instance;
    void Awake() 
    {
        Instance=this;
    }

    public bool PlayFromRestart;

    void Start() 
    {
        ButtonPresses=new OnButtonPress[2];
        ButtonPresses[0]=delegate() {
            // Each enemy is sent back toward the fence trigger on resume.
            GameObject[] enemies=GameObject.FindGameObjectsWithTag("Enemy");
            GameObject fenceTrigger=GameObject.Find("FenceTrigger");
            for(int i=0;i<enemies.Length;i++) {
                enemies[i].GetComponent<Enemy>().agent.SetDestination(fenceTrigger.transform.position);
            }
            this.enabled=!this.enabled;
        };
        // Restart: PlayFromRestart is true only for the duration of the Play call. After a win,
        // TotalSeconds is multiplied by WinCount before both end flags are cleared; for example,
        // 60 seconds with WinCount 2 becomes 120.
        ButtonPresses[1]=delegate() {
            MoveByMouse.Instance.Restart();
            PlayFromRestart=true;
            EventManager.Instance.BestTime=0;
            EventManager.Instance.Play();
            PlayFromRestart=false;
            EventManager.Instance.CreateNewFence();
            if(EventManager.Instance.WinGame) {
                EventManager.Instance.TotalSeconds=EventManager.Instance.TotalSeconds*EventManager.Instance.WinCount;
            }
            EventManager.Instance.WinGame=false;
            EventManager.Instance.LoseGame=false;
            this.enabled=!this.enabled;
        };
    }

    public override void OnEnable() 
    {
        base.OnEnable();

        //stop the timer
        EventManager.Instance.StopTimer();
        EventManager.Instance.LockNavigation();
    }
    public override void OnDisable() 
    {
        base.OnDisable();

        //restart the timer
        EventManager.Instance.StartTimer();
        // A camera without a parent is reattached to the object holding PowerupMeter. That parent
        // must then carry MoveByMouse and a child named turret with RotateByMouse.
        if(Camera.main.transform.parent==null) {
            Camera.main.transform.parent=PowerupMeter.Instance.gameObject.transform;
        }
        Camera.main.transform.parent.gameObject.GetComponent<MoveByMouse>().enabled=true;
        Camera.main.transform.parent.gameObject.transform.FindChild("turret").GetComponent<RotateByMouse>().enabled=true;
    }
    public override void Draw() 
    {
        base.Draw();
        GUI.color=Color.black;
        GUI.Label(new Rect(Screen.width * 0.5f - FooterRect.width*0.5f+2,Screen.height * 0.5f - FooterRect.height*0.5f+FooterRect.y+2-PageY, FooterRect.width,FooterRect.height),"<color=#000000>P</color> or <color=#000000>ESCAPE</color> also toggle the pause menu.",FooterStyle);
        GUI.color=Color.white;
        GUI.Label(new Rect(Screen.width * 0.5f - FooterRect.width*0.5f,Screen.height * 0.5f - FooterRect.height*0.5f+FooterRect.y-PageY, FooterRect.width,FooterRect.height),"<color=#1464EA>P</color> or <color=#1464EA>ESCAPE</color> also toggle the pause menu.",FooterStyle);
    }
}
