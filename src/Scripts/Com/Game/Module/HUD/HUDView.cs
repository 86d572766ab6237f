/*
 * Draws world-anchored NGUI widgets over scene characters: plot dialog bubbles, tip icons and
 * monster health bars. Each widget is cloned from a prefab loaded in Awake and kept in a
 * dictionary keyed by the display's vo id. Each widget gets a UIFollowTarget that points at a
 * named child of the character (PlotDialog, Tips or MonsterHp); the child is created on first use
 * and reused afterwards. Plot lines are queued as "id|content" strings and shown one at a time.
 * Coroutines hide each bubble and advance the queue after one second, and a click skips ahead. Add
 * must run before Show, Hide or Remove for the same id; those return silently for an unknown id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityLoader.Com.Loader;
using UnityBase.Com.Base.Display;
using UnityBase.Com.Base.Display.Character;

using Scripts.Com.Game.IO;
using Scripts.Com.Game.Vo;

namespace Scripts.Com.Game.Module.HUD
{
    public class HUDView : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the last HUDView that woke, so other code can reach the HUD without
        /// holding a reference.
        /// </summary>
        public static HUDView instance;

        private GameObject goPlot;
        /// <summary>
        /// Plot bubbles by display vo id; Dictionary.Add in AddPlot throws if an id is added twice,
        /// so RemovePlot or Clear must come first.
        /// </summary>
        private IDictionary<string, GameObject> dicGoPlot;
        /// <summary>
        /// Pending plot lines as "id|content"; ShowPlot removes the head as soon as it is
        /// displayed, so this holds only lines not yet on screen.
        /// </summary>
        private IList<string> listPolt;
        /// <summary>
        /// The bubble on screen now; ShowPlot hides it before showing the next line.
        /// </summary>
        private GameObject curGoPlot;
        private GameObject goTips;
        private IDictionary<string, GameObject> dicGoTips;
        private GameObject goMonsterHp;
        private IDictionary<string, GameObject> dicGoMonsterHp;

        public HUDView()
        {

        }

        void Awake()
        {
            instance = this;
            goPlot = ResMgr.instance.LocalLoad("UIPrefabs/HUD/PlotDialog") as GameObject;
            dicGoPlot = new Dictionary<string, GameObject>();
            listPolt = new List<string>();
            // Only taps without movement reach onClickHUD, so dragging the view does not skip
            // dialog.
            MyInput.instance.NoMoveOnClickEvent += new MyInput.NoMoveOnClickEventHandel(onClickHUD);
            goTips = ResMgr.instance.LocalLoad("UIPrefabs/HUD/Tips") as GameObject;
            dicGoTips = new Dictionary<string, GameObject>();
            goMonsterHp = ResMgr.instance.LocalLoad("UIPrefabs/HUD/MonsterHp") as GameObject;
            dicGoMonsterHp = new Dictionary<string, GameObject>();
        }

        private void onClickHUD(Vector2 position)
        {
            if (listPolt.Count > 0)
            {
                // The click shows the next line itself: the pending NextPlot and the old
                // line's HidePlotDialog would skip or hide lines early.
                StopAllCoroutines();
            }
            // With an empty queue this still hides the visible bubble at once, and its pending
            // HidePlotDialog resets the camera later.
            ShowPlot();
        }

        /// <summary>
        /// 增加Tips
        /// </summary>
        public void AddTips(BaseDisplay display)
        {
            // Clones the tip prefab under the HUD and anchors it 0.2 units above the character's
            // top, in world coordinates from display.pos and getHeight; an existing Tips child is
            // reused at its current position.
            GameObject go = NGUITools.AddChild(this.gameObject, goTips);
            GameObject followTarget;
            Transform followTransform = display.goBase.transform.Find("Tips");
            if (followTransform == null)
            {
                followTarget = new GameObject();
                followTarget.name = "Tips";
                followTarget.transform.parent = display.goBase.transform;
                followTarget.transform.position = new Vector3(display.pos.x, display.pos.y + display.getHeight() + 0.2f, display.pos.z);
            }
            else
            {
                followTarget = followTransform.gameObject;
            }
            UIFollowTarget uiTarget = go.AddComponent<UIFollowTarget>();
            uiTarget.SetTarget(followTarget.transform);
            // Starts hidden; ShowTips turns it on.
            go.SetActive(false);

            // Dictionary.Add throws on a duplicate id, so a display can hold only one tip until
            // RemoveTips.
            dicGoTips.Add(display.getVo().id, go);
        }

        public void ShowTips(string id, string icon)
        {
            // No tips appear while the camera is in two-camera mode; tips already shown keep their
            // current visibility.
            if(CameraMgr.instance.isInTwoCamera)
            {
                return;
            }

            if(!dicGoTips.ContainsKey(id))
            {
                return;
            }

            dicGoTips[id].SetActive(true);

            GameObject goPic = dicGoTips[id].transform.Find("Pic").gameObject;
            UISprite uisprite = goPic.GetComponent<UISprite>();
            GameObject goTex = dicGoTips[id].transform.Find("Tex").gameObject;
            UITexture uitexture = goTex.GetComponent<UITexture>();
            // "?" and "!" select built-in sprites. Any other value is a prop icon name, loaded as
            // Textures/PropIcon/<icon> into the texture widget; for example "Gold" loads
            // Textures/PropIcon/Gold.
            if (icon == "?")
            {
                goPic.SetActive(true);
                goTex.SetActive(false);
                uisprite.spriteName = "ask";
            }
            else if (icon == "!")
            {
                goPic.SetActive(true);
                goTex.SetActive(false);
                uisprite.spriteName = "wonder";
            }
            else
            {
                goPic.SetActive(false);
                goTex.SetActive(true);

                Texture tex = ResMgr.instance.LocalLoad("Textures/PropIcon/" + icon) as Texture;
                if (tex != null)
                {
                    uitexture.mainTexture = tex;
                }
                else
                {
                    // A missing texture falls back to the "?" sprite, so the tip never shows an
                    // empty texture.
                    goPic.SetActive(true);
                    goTex.SetActive(false);
                    uisprite.spriteName = "ask";
                }
            }
        }

        public void HideTips(string id)
        {
            if (!dicGoTips.ContainsKey(id))
            {
                return;
            }

            if (dicGoTips[id].activeSelf)
            {
                dicGoTips[id].SetActive(false);
            }
        }

        public void RemoveTips(string id)
        {
            if(!dicGoTips.ContainsKey(id))
            {
                return;
            }

            // Only the widget is destroyed; the Tips anchor stays on the character, and a later
            // AddTips reuses it.
            Destroy(dicGoTips[id]);
            dicGoTips.Remove(id);
        }

        public void HideAllTips()
        {
            // Only hides; the widgets stay registered and ShowTips can turn them on again.
            foreach(GameObject go in dicGoTips.Values)
            {
                go.SetActive(false);
            }
        }

        /// <summary>
        /// 增加对话框
        /// </summary>
        public void AddPlot(BaseDisplay display)
        {
            // Same pattern as AddTips, but the anchor sits exactly at the character's top with no
            // extra offset; ShowPlot moves this anchor later depending on the content.
            GameObject go = NGUITools.AddChild(this.gameObject, goPlot);
            GameObject followTarget;
            Transform followTransform = display.goBase.transform.Find("PlotDialog");
            if (followTransform == null)
            {
                followTarget = new GameObject();
                followTarget.name = "PlotDialog";
                followTarget.transform.parent = display.goBase.transform;
                followTarget.transform.position = new Vector3(display.pos.x, display.pos.y + display.getHeight(), display.pos.z);
            }
            else
            {
                followTarget = followTransform.gameObject;
            }
            UIFollowTarget uiTarget = go.AddComponent<UIFollowTarget>();
            uiTarget.SetTarget(followTarget.transform);
            go.SetActive(false);

            dicGoPlot.Add(display.getVo().id, go);
        }

        public void PlotText(string value)
        {
            // A line added while nothing is waiting is shown at once and replaces any visible
            // bubble; otherwise it waits for the NextPlot chain.
            if (listPolt.Count <= 0)
            {
                listPolt.Add(value);
                ShowPlot();
            }
            else
            {
                listPolt.Add(value);
            }
        }

        IEnumerator HidePlotDialog(GameObject go)
        {
            // After one second the camera stops turning to the speaker, and the bubble passed in
            // is hidden, which need not be the current one.
            yield return new WaitForSeconds(1);
            CameraMgr.instance.SetRotToTarget(null);
            go.SetActive(false);
        }

        IEnumerator NextPlot()
        {
            // One-second gap between queued lines; StopAllCoroutines in onClickHUD cancels it.
            yield return new WaitForSeconds(1);
            ShowPlot();
        }

        void ShowPlot()
        {
            if(curGoPlot!=null)
            {
                curGoPlot.SetActive(false);
            }

            if (listPolt.Count <= 0)
            {
                return;
            }

            // Only the first two '|' fields are used: "npc1|Hello" shows Hello in npc1's bubble,
            // while "npc1|help" or "npc1|hero" shows a picture instead of text.
            string[] arr = listPolt[0].Split('|');
            // A line whose speaker has no bubble is dropped, and the queue keeps moving after the
            // usual one-second wait.
            if (!dicGoPlot.ContainsKey(arr[0]))
            {
                listPolt.RemoveAt(0);
                if (listPolt.Count > 0)
                {
                    StartCoroutine(NextPlot());
                }
                return;
            }
            BaseDisplay display = AppMap.instance.getDisplay(arr[0]);
            Transform followTransform = display.goBase.transform.Find("PlotDialog");
            // Turns the camera toward the speaker until HidePlotDialog passes null.
            CameraMgr.instance.SetRotToTarget(display.goBase.transform);

            GameObject goBack = dicGoPlot[arr[0]].transform.Find("Background").gameObject;
            GameObject goLabel = dicGoPlot[arr[0]].transform.Find("Label").gameObject;
            GameObject goPic = dicGoPlot[arr[0]].transform.Find("Pic").gameObject;
            UISprite uiBackground = goBack.GetComponent<UISprite>();
            UISprite uiPic = goPic.GetComponent<UISprite>();
            UILabel uiLabel = goLabel.GetComponent<UILabel>();
            // Picture bubbles put the anchor at display.pos, the character's base, and use fixed
            // sprite sizes; text bubbles move the anchor back to head height.
            if (arr[1] == "help")
            {
                if (followTransform != null)
                {
                    followTransform.position = display.pos;
                }
                uiBackground.spriteName = "dialog1";
                uiBackground.width = 381;
                uiBackground.height = 196;

                uiPic.enabled = true;
                uiPic.spriteName = "help";
                uiPic.width = 295;
                uiPic.height = 141;

                uiLabel.enabled = false;
            }
            else if (arr[1] == "hero")
            {
                if (followTransform != null)
                {
                    followTransform.position = display.pos;
                }
                uiBackground.spriteName = "dialog2";
                uiBackground.width = 255;
                uiBackground.height = 184;

                uiPic.enabled = true;
                uiPic.spriteName = "hero";
                uiPic.width = 185;
                uiPic.height = 81;

                uiLabel.enabled = false;
            }
            else
            {
                if (followTransform != null)
                {
                    followTransform.position = new Vector3(display.pos.x, display.pos.y + display.getHeight(), display.pos.z);
                }
                uiBackground.spriteName = "dialog";
                uiBackground.width = 307;
                uiBackground.height = 115;

                uiPic.enabled = false;

                uiLabel.enabled = true;
                uiLabel.text = arr[1];
            }

            curGoPlot = dicGoPlot[arr[0]];
            curGoPlot.SetActive(true);
            StartCoroutine(HidePlotDialog(curGoPlot));

            // The head is removed only after the bubble is filled, and the next step is scheduled
            // only while lines remain, so the chain stops by itself when the queue empties.
            listPolt.RemoveAt(0);
            if (listPolt.Count > 0)
            {
                StartCoroutine(NextPlot());
            }
        }


        public void RemovePlot(string id)
        {
            if (!dicGoPlot.ContainsKey(id))
            {
                return;
            }

            Destroy(dicGoPlot[id]);
            dicGoPlot.Remove(id);
        }

        /// <summary>
        /// 增加怪物hp
        /// </summary>
        public void AddMonsterHp(MonsterDisplay display)
        {
            // The anchor here is set in local space, 0.1 above the character's height, so it moves
            // with the character; the bar's visibility follows the vo's isActive flag.
            GameObject go = NGUITools.AddChild(this.gameObject, goMonsterHp);
            go.transform.localPosition = Vector3.zero;
            GameObject followTarget;
            Transform followTransform = display.goBase.transform.Find("MonsterHp");
            if (followTransform == null)
            {
                followTarget = new GameObject();
                followTarget.name = "MonsterHp";
                followTarget.transform.parent = display.goBase.transform;
                followTarget.transform.localPosition = new Vector3(0, display.getHeight() + 0.1f, 0);
            }
            else
            {
                followTarget = followTransform.gameObject;
            }
            UIFollowTarget uiTarget = go.AddComponent<UIFollowTarget>();
            uiTarget.SetTarget(followTarget.transform);
            go.SetActive(display.getVo().isActive);

            dicGoMonsterHp.Add(display.getVo().id, go);
            // The bar starts full (1) and the text shows curHp/hp from the MonsterVo, e.g.
            // "80/100"; getVo() must return a MonsterVo here.
            MonsterHpProcess(display.getVo().id, 1);
            MonsterHp(display.getVo().id, (display.getVo() as MonsterVo).curHp.ToString() + "/" + (display.getVo() as MonsterVo).hp.ToString());
        }

        public void SetMonsterHpActive(string id, bool value)
        {
            if(!dicGoMonsterHp.ContainsKey(id))
            {
                return;
            }
            dicGoMonsterHp[id].SetActive(value);
        }

        /// <summary>
        /// 弹出HP改变信息
        /// </summary>
        public void MonsterHpHUD(string id, string text, Color color)
        {
            if(!dicGoMonsterHp.ContainsKey(id))
            {
                return;
            }
            HUDText uiHud = dicGoMonsterHp[id].transform.Find("HpText").GetComponent<HUDText>();
            if (uiHud != null)
            {
                uiHud.Add(text, color, 0);
            }
        }

        /// <summary>
        /// 改变HP进度条比例
        /// </summary>
        public void MonsterHpProcess(string id, float value)
        {
            if(!dicGoMonsterHp.ContainsKey(id))
            {
                return;
            }
            UISlider uiProgress = dicGoMonsterHp[id].transform.Find("HpProgressbar").GetComponent<UISlider>();
            if (uiProgress != null)
            {
                // The slider takes a 0–1 fraction, so callers pass a ratio: 40 of 100 hp is 0.4.
                uiProgress.value = value;
            }
        }

        /// <summary>
        /// 改变进度条中文字
        /// </summary>
        public void MonsterHp(string id, string curHp)
        {
            if(!dicGoMonsterHp.ContainsKey(id))
            {
                return;
            }

            UILabel uiHp = dicGoMonsterHp[id].transform.Find("CurHp").GetComponent<UILabel>();
            if (uiHp != null)
            {
                uiHp.text = curHp;
            }
        }

        public void RemoveMonsterHp(string id)
        {
            if(!dicGoMonsterHp.ContainsKey(id))
            {
                return;
            }

            Destroy(dicGoMonsterHp[id]);
            dicGoMonsterHp.Remove(id);
        }

        public void Clear()
        {
            // Only the widget dictionaries are emptied. Queued plot lines remain, and ShowPlot
            // drops them unless their ids are added again.
            foreach(GameObject go in dicGoPlot.Values)
            {
                Destroy(go);
            }
            dicGoPlot.Clear();

            foreach (GameObject go in dicGoTips.Values)
            {
                Destroy(go);
            }
            dicGoTips.Clear();

            foreach (GameObject go in dicGoMonsterHp.Values)
            {
                Destroy(go);
            }
            dicGoMonsterHp.Clear();
        }
    }
}
