/*
 * Title screen that shows the version string together with the stored account id, and wires up the
 * Start and Continue buttons. Continue reads the first line of SaveFile.sav and passes it to
 * GameCenter.loadSave, or shows a hint when no save exists. Start asks for confirmation when a
 * save exists. It then either starts the game directly or, when isPlay is false, runs the opening
 * newspaper animation. Init also loads the HintPanel prefab under the parent and creates an
 * AchievesManage.
 */
using MellaZo;
using UnityEngine;
using UnityEngine.UI;

public class StartScene : BaseGmManage
{
    public ButtonExtend btnstart;
    public ButtonExtend btnContinue;
    public bool isPlay = true;

    public override void Init()
    {
        // With no stored id, the version text ends in a bare underscore.
        string id = "";
        if (PlayerPrefs.HasKey("id"))
        {
            id = PlayerPrefs.GetString("id");
        }
        transform.Find("vision").GetComponent<Text>().text = "当前版本:" + Unit.vision + "_" + id;
        btnstart = transform.Find("btnStart").GetComponent<ButtonExtend>();
        btnContinue = transform.Find("btnContinue").GetComponent<ButtonExtend>();
        btnContinue.onClick_AddListener(() =>
        {
            if (RWLocalFile.IsHaveFile(GlobalData.SavePath() + "/SaveFile.sav"))
            {
                System.IO.Stream stream = RWLocalFile.ReadFile(GlobalData.SavePath() + "/SaveFile.sav");
                System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);
                // Only the first line of the save file is read and passed on; anything after it is
                // ignored.
                string saveString = reader.ReadLine();
                reader.Close();
                stream.Close();
                GameCenter.Single.loadSave(saveString);
                Destroy(gameObject);
            }
            else
            {
                ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "没有读取到存档", new string[] { "确定" }, new UnityEngine.Events.UnityAction[] {() => {
                        ObjectManage.GM.GetObject<HintPanel>().HideView(); } });
            }

        });
        btnstart.onClick_AddListener(() =>
        {
            if (RWLocalFile.IsHaveFile(GlobalData.SavePath() + "/SaveFile.sav"))
            {
                ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示",
                  "当前已有存档，是否覆盖重新开始!!!\n(将丢失所有游戏进度)",
                  new string[] { "确定", "取消" },
                  new UnityEngine.Events.UnityAction[] {
                        ()=>{
                            // After confirmation, the same isPlay choice as a fresh start is made,
                            // and the hint is hidden afterwards.
                            if (isPlay)
                            {
                                GameCenter.Single.StartGame(false);
                                Destroy(gameObject);
                            } else
                            {
                                StartAintomar();
                            }
                            ObjectManage.GM.GetObject<HintPanel>().HideView(); },
                        ()=>{ObjectManage.GM.GetObject<HintPanel>().HideView();}});
            }
            else
            {
                // On a fresh start the Start button's ButtonExtend component is destroyed before
                // the game or the animation begins.
                Destroy(btnstart);
                if (isPlay)
                {
                    GameCenter.Single.StartGame(false);
                    Destroy(gameObject);
                }
                else
                {
                    StartAintomar();
                }
            }
        });
        MellaZo.LoadResource.LoadResourceByPath<HintPanel>("Prefab/UI/Popup", transform.parent.gameObject);
        new AchievesManage();
    }
    /// <summary>
    /// Destroys this title screen and opens the start sequence of GameCenter's newPaperPanel. Unity
    /// carries out the destroy at the end of the frame, so the next call still runs.
    /// </summary>
    public void StartAintomar()
    {
        Destroy(gameObject);
        GameCenter.Single.newPaperPanel.ShowStart();
    }
}
