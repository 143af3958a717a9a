/*
 * Settings page on GUIPage holding music and sound toggles and three quality choices, reachable by
 * the M, S and Q keys in Update as well as by the buttons in Draw. Toggles holds music at 0 and
 * sound at 1. ToggleMusic pauses or resumes EventManager's music to match; ToggleSound only flips
 * the public SoundOn flag. QualityLevels holds one flag per choice, kept exclusive by
 * SetQualityLevel, which maps choices 0, 1 and 2 to engine quality levels 0, 2 and 4.
 */
using UnityEngine;

public class SettingsMenu:GUIPage
{
    public GUIStyle LabelStyle;
    public Rect LabelRect;
    public string[] Labels;
    public bool[] Toggles;
    public bool[] QualityLevels;
    public GUIStyle ToggleStyle;
    public string[] ShadowLabels;

    public static SettingsMenu Instance;
    void Awake() 
    {
        Instance=this;
    }

    public bool SoundOn;

    /// <summary>
    /// Index of the current quality choice, 0 to 2, starting at the middle one.
    /// </summary>
    private int _CurrentQualityLevel=1;

    void OnEnable()
    {
        base.OnEnable();
        allowToggle=false;
    }
    void OnDisable()
    {
        base.OnDisable();
    }

    private bool allowToggle=true;
    /// <summary>
    /// Unity calls Update only while the component is enabled, so these keys work only while the
    /// page is active.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.M)) {
            ToggleMusic();
        }
        if(Input.GetKeyDown(KeyCode.S)) {
            ToggleSound();
        }
        if(Input.GetKeyDown(KeyCode.Q)) {
            // Q cycles 0, 1, 2, 0: at 2 the level is set to -1, so the increment wraps it to 0.
            if(_CurrentQualityLevel>=2) {
                _CurrentQualityLevel=-1;
            }
            _CurrentQualityLevel+=1;
            SetQualityLevel(_CurrentQualityLevel);
        }
    }

    private void ToggleMusic() {
        Toggles[0]=!Toggles[0];
        // The music is paused when the toggle goes off while it plays, and started when the
        // toggle goes on while it is stopped.
        if(!Toggles[0] && EventManager.Instance._Music.audio.isPlaying) {
            EventManager.Instance._Music.audio.Pause();
        }
        else if(Toggles[0] && !EventManager.Instance._Music.audio.isPlaying) {
            EventManager.Instance._Music.audio.Play();
        }
    }
    private void ToggleSound() {
        Toggles[1]=!Toggles[1];
        SoundOn=!SoundOn;
    }
    /// <summary>
    /// Choosing the one already set returns early. QualityLevels needs at least three entries.
    /// Passing false for applyExpensiveChanges leaves costly settings to be applied later by the
    /// engine.
    /// </summary>
    private void SetQualityLevel(int q) {
        _CurrentQualityLevel=q;
        if(QualityLevels[q]) {return;}
        // Past the early return the flag was false, so this flip always sets it and the switch
        // below always runs, clearing the other two flags.
        QualityLevels[q]=!QualityLevels[q];
        if(QualityLevels[q]) {
            switch(q) {
                case(0):
                    QualityLevels[1]=false;
                    QualityLevels[2]=false;
                    QualitySettings.SetQualityLevel(0,false);
                break;
                case(1):
                    QualitySettings.SetQualityLevel(2,false);
                    QualityLevels[0]=false;
                    QualityLevels[2]=false;
                break;
                case(2):
                    QualitySettings.SetQualityLevel(4,false);
                    QualityLevels[0]=false;
                    QualityLevels[1]=false;
                break;
            }
        }
    }

    public override void Draw()
    {
        base.Draw();
        // The page is a 300 by 400 group centred on screen and shifted by PageY.
        GUI.BeginGroup(new Rect(Screen.width*0.5f-150,Screen.height*0.5f-200+PageY,300,400));
        // Each row sits ButtonRect.height+40 pixels below the last; with a 30-pixel button, row 2
        // starts 140 pixels below row 0. Rows 0 and 1 get one toggle, and every later row gets
        // three quality buttons spaced ButtonRect.width+10 apart. ShadowLabels must be at least as
        // long as Labels.
        for(int i=0;i<Labels.Length;i++) {
            GUI.color=Color.black;
            GUI.Label(new Rect(LabelRect.x+2,ButtonRect.y+((i*(ButtonRect.height+40))+2),LabelRect.width,LabelRect.height),ShadowLabels[i],LabelStyle);
            GUI.color=Color.white;
            GUI.Label(new Rect(LabelRect.x,ButtonRect.y+(i*(ButtonRect.height+40)),LabelRect.width,LabelRect.height),Labels[i],LabelStyle);
            if(i<2) {
                // The shared style's normal background is swapped on each draw, focused image for
                // on and active image for off, so one style shows both states.
                ToggleStyle.normal.background=Toggles[i]?ToggleStyle.focused.background:ToggleStyle.active.background;
                if(GUI.Button(new Rect(ButtonRect.x,ButtonRect.y+(i*(ButtonRect.height+40)),ButtonRect.width,ButtonRect.height),string.Empty, ToggleStyle)) {
                    if(i==0) {
                        ToggleMusic();
                    }
                    else {
                        ToggleSound();
                    }
                }
            }
            else {
                ToggleStyle.normal.background=QualityLevels[0]?ToggleStyle.focused.background:ToggleStyle.active.background;
                if(GUI.Button(new Rect(ButtonRect.x,ButtonRect.y+(i*(ButtonRect.height+40)),ButtonRect.width,ButtonRect.height),string.Empty, ToggleStyle)) {
                    SetQualityLevel(0);
                }
                ToggleStyle.normal.background=QualityLevels[1]?ToggleStyle.focused.background:ToggleStyle.active.background;
                if(GUI.Button(new Rect(ButtonRect.x+(ButtonRect.width+10),ButtonRect.y+(i*(ButtonRect.height+40)),ButtonRect.width,ButtonRect.height),string.Empty, ToggleStyle)) {
                    SetQualityLevel(1);
                }
                ToggleStyle.normal.background=QualityLevels[2]?ToggleStyle.focused.background:ToggleStyle.active.background;
                if(GUI.Button(new Rect(ButtonRect.x+((ButtonRect.width+10)*2),ButtonRect.y+(i*(ButtonRect.height+40)),ButtonRect.width,ButtonRect.height),string.Empty, ToggleStyle)) {
                    SetQualityLevel(2);
                }
            }
        }
        GUI.EndGroup();
    }
}
