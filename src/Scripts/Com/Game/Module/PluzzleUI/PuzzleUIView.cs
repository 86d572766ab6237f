/*
 * Panel that hosts a PluzzleGame. Initialize finds the game root, close button, backgrounds, grid
 * lines and tips by path. SetType switches to the puzzle background, places the close button and
 * game root, mirrors the solved state in the tips and rebuilds the divider lines. MiniTips plays
 * the success cue, a point that flies into place followed by a particle burst where the Point
 * sprite sits. Show and Hide turn the global mask on and off together with the panel.
 */
using Scripts.Com.Game.Module;
using UnityEngine;
using Scripts.Com.Game.Vo;
using UnityLoader.Com.Loader;
using SaveDataTools;
using Scripts.Com.Game.IO.DataSave;

namespace Scripts.Com.Game.Module.PluzzleUI
{
    /// <summary>
    /// 拼图界面。
    /// </summary>
    public class PuzzleUIView : MiniGameView<PluzzleGame>
    {
        /**
         * 线条底框,分割线
         * */
        public GameObject lines;

        public Transform CloseButton;

        public GameObject Background0;
        public GameObject Background1;

        public MiniTips Tips;

        public override void Initialize()
		{
            base.Initialize();

            miniGameParent = transform.FindChild("AnchorCenter/Offset/PluzzleGame");
            CloseButton = transform.FindChild("AnchorCenter/Offset/CloseButton");
			UIEventListener.Get(CloseButton.gameObject).onClick+=CloseButtonOnClick;

		    lines = transform.FindChild ("AnchorCenter/Offset/Lines").gameObject;
			Background0 = transform.FindChild("AnchorCenter/Offset/Background0").gameObject;
			Background1 = transform.FindChild("AnchorCenter/Offset/Background1").gameObject;

		    Tips = new MiniTips(transform.FindChild("AnchorCenter/Offset/Square/Tips"));

		}

        public override void Show()
        {
            base.Show();

            AppEngine.instance.mask.SetActive(true);
        }

        /// <summary>
        /// Makes Line and LineH each hold num children, then spaces them distance apart around 0.
        /// With num 2 and distance (100,100), startPoint is -50, so vertical lines sit at x -50 and
        /// 50, and horizontal ones at y -45 and 55 after the fixed 5.0 shift. These are the borders
        /// inside a 3x3 grid of 100-unit tiles.
        /// </summary>
        public void SetLineNum(int num,Vector2 distance)
        {
            //四分割线

			var line = lines.transform.FindChild ("Line");
			var lineh = lines.transform.FindChild ("LineH");
			//当前数量大于这个数量就移除
			int cnt = 0;
			// Both containers are resized by the same count, taken from Line alone.
			if (line.childCount > num) {
							cnt = line.childCount - num;
							for (int i=0; i<cnt; ++i) {
									// DestroyImmediate removes the child now, so the next
									// FindChild finds a different line and childCount is correct
									// for the layout below.
									GameObject go = lines.transform.FindChild ("Line/Line").gameObject;
									go.SetActive (false);
									GameObject.DestroyImmediate (go);
									go = lines.transform.FindChild ("LineH/LineH").gameObject;
									go.SetActive (false);
									GameObject.DestroyImmediate (go);
							}

					} else {
							var goline = lines.transform.FindChild ("Line/Line").gameObject;
							var golineh = lines.transform.FindChild ("LineH/LineH").gameObject;
							cnt = num - line.childCount;
							for (int i=0; i<cnt; ++i) {
									// New lines are cloned from the first existing child and
									// renamed to the name the removal path searches for; Line
									// clones also get a 90 degree z rotation.
									GameObject go = NGUITools.AddChild (lines.transform.FindChild ("Line").gameObject, goline);
									go.transform.eulerAngles = new Vector3 (0, 0, 90);
									go.name = "Line";
									go = NGUITools.AddChild (lines.transform.FindChild ("LineH").gameObject, golineh);
									go.name = "LineH";
							}
					}

			cnt = line.childCount;
			Vector2 startPoint = -((cnt - 1) / 2f) * distance;
			 GameObject g;

			for (int i=0; i<cnt; ++i) {
					g = line.GetChild (i).gameObject;
					g.transform.localPosition = new Vector3 (startPoint.x + i * distance.x, 5.8f, 0);
					g = lineh.GetChild (i).gameObject;
					g.transform.localPosition = new Vector3 (0.9f, startPoint.y + i * distance.y + 5.0f, 0);
			}
        }

        public override void Hide()
        {
            base.Hide();

            AppEngine.instance.mask.SetActive(false);
        }

        /// <summary>
        /// 设置样式
        /// </summary>
        public void SetType(int type)
        {
            Background0.SetActive(false);
            Background1.SetActive(true);
            lines.SetActive(true);

            CloseButton.transform.localPosition = new Vector3(292.7f, 238.5f, 0);

            miniGameParent.localPosition = new Vector3(-66f, 5.8f, 0);
            //show
            Tips.SetActive(true);
            // The tips state follows gameState, so showing a solved puzzle again lights the Point
            // and the label.
            if (currentMiniGame.gameState == 1)
            {
                this.Tips.Label.enabled = true;
                this.Tips.Point.spriteName = "PointLight";
            }
            else
            {
                this.Tips.Label.enabled = false;
                this.Tips.Point.spriteName = "Point";
            }

            this.Tips.Point.MakePixelPerfect();
            
				// The divider count is rows minus one, used for both directions, with the tile
				// size as spacing.
				SetLineNum (curentSelect.pluzzleMatrix.row-1, curentSelect.size);

        }

        /// <summary>
        /// Lights the tips as SetType does for a solved game, then starts the flying point and
        /// burst.
        /// </summary>
        protected override void OnSuccess(TurnOverUI.ViewData viewData)
        {
            base.OnSuccess(viewData);

            Tips.Label.enabled = true;
            Tips.Point.spriteName = "PointLight";
            Tips.Point.MakePixelPerfect();

            Tips.PlayEffect();
        }

        /// <summary>
        /// Tips.Update must run every frame for the fly animation to advance and for the burst to
        /// spawn when it ends.
        /// </summary>
        public void Update()
        {
            Tips.Update();
            base.Update();
        }

        public void LoadMap()
        {
            
            
            
        }
    }

    public class MiniTips:UIParent
    {
        /**
         * 右边的提示
         * */
        public UILabel Label;
        public UISprite Point;

        /**
         * Tips
         * */
        public UILabel TipsLabel;

        GameObject starEffect;
        TransformAniamtion flyAnimation;

        UISprite alphaPoint;

        /// <summary>
        /// Loads the Boom particle prefab once and keeps alphaPoint hidden until PlayEffect.
        /// </summary>
        public MiniTips(Transform parent)
            : base(parent)
        {

            this.Label = parent.FindChild("Label").GetComponent<UILabel>();
            this.Point = parent.FindChild("Point").GetComponent<UISprite>();
            TipsLabel = parent.FindChild("TipsLabel").GetComponent<UILabel>();

            starEffect = ResMgr.instance.LocalLoad("Particles/Boom/Boom") as GameObject;

            alphaPoint = parent.FindChild("AlphaPoint").GetComponent<UISprite>();

            // Two keyframes, stamped "0" and "0.5", carry alphaPoint's transform from -225,170,0
            // to 0,0,0.
            TransformAniamtionData[] transData = new TransformAniamtionData[2];
            transData[0] = new TransformAniamtionData("0", "-225,170,0", "", "");
            transData[1] = new TransformAniamtionData("0.5", "0,0,0", "", "");
            flyAnimation = new TransformAniamtion(alphaPoint.transform, transData);

            alphaPoint.enabled = false;
        }

        /// <summary>
        /// When the animation reaches eEnd, it is reset to eReady so the burst spawns once per
        /// PlayEffect. The particle goes on the UI layer at Point's local position with render
        /// queue 7000, so it draws after materials with lower queues.
        /// </summary>
        public override void Update()
        {
            flyAnimation.Update(Time.deltaTime);
            if (flyAnimation.animState == AnimState.eEnd)
            {
                flyAnimation.animState = AnimState.eReady;
                Transform tf = NGUITools.AddChild(parent, starEffect).transform;
                tf.gameObject.layer = LayerMask.NameToLayer("UI");
                tf.localPosition = Point.transform.localPosition;
                tf.GetComponent<ParticleRenderer>().material.renderQueue = 7000;

                alphaPoint.enabled = false;
            }
        }

        public void PlayEffect()
        {
            flyAnimation.Play();
            alphaPoint.enabled = true;
        }
    }
}
