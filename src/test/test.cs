/*
 * Drives a Tick timer from a MonoBehaviour: Start registers five Invoke callbacks with delays from
 * 2000 to 6000, added out of order, and one InvokeLoop callback. Pressing Space calls Stop and
 * opens a HintPanel whose single button hides the panel and calls Play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using ConfigData;


namespace test
{

    public class test : MonoBehaviour
    {
        Tick tic;
        // Use this for initialization
        void Start()
        {
            Debug.Log(Application.dataPath+"/config/test.xml");
                tic = new Tick(1f,10);
                tic.Invoke((o) => { Debug.Log("6"); }, 6000);
                tic.Invoke((o) => { Debug.Log("4"); }, 4000);
                tic.Invoke((o) => { Debug.Log("3"); }, 3000);
                tic.Invoke((o) => { Debug.Log("5"); }, 5000);
                tic.Invoke((o) => { Debug.Log("2"); }, 2000);

                
                TimeAction t = new TimeAction();
                // The lambda captures the variable t, not its value, so when it runs it reads the
                // TimeAction that InvokeLoop returned; the earlier new TimeAction only satisfies
                // definite assignment. With t.time at 5, the logged value is 2.
                t = tic.InvokeLoop((m) => { Debug.Log(((t.time-1)/2f)+":::" + Time.time); }, 0, 500);

        }
        IEnumerator Open()
        {
            yield return new WaitForSeconds(3);
            tic.Stop();
            Debug.Log("++++++++++++++++++++++++++1000");
            yield return new WaitForSeconds(5);
            tic.Play();
        }
        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Debug.Log("Show");
                tic.Stop();
                ObjectManage.GM.GetObject<HintPanel>().ShowHint(string.Empty, string.Empty, new string[] { "kaka" }, new UnityAction[] { delegate {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                    tic.Play();
                } });
            }
        }
    }
}
