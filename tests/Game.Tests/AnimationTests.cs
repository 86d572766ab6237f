/*
 * Checks TransformAniamtion against hand-built key lists and the shipped panel assets, stepping it
 * by direct Update calls. It then checks MyTweenScale, BaseView's slide tweens and MyUIAnchor by
 * running whole frames of the player loop. The collection attribute groups this class with any
 * other class in the "frames" collection, so xUnit runs them one after another and never in
 * parallel.
 */
using Scripts.Com.Game.Module;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Keyframe animations driven by their callers' Update(dt), and the frame-driven tweens.</summary>
    [Collection("frames")]
    public class AnimationTests
    {
        /// <summary>
        /// Each PlayOut step advances an animation by a thirtieth of a second, so 16 steps come to
        /// about 0.53 s.
        /// </summary>
        private const float Frame = 1f / 30f;

        /// <summary>Updates until the animation leaves Playing; returns the frames it took.</summary>
        private static int PlayOut(TransformAniamtion animation, int maxFrames = 100)
        {
            int frames = 0;
            // maxFrames caps the loop, so an animation that never leaves Playing fails the test's
            // asserts instead of hanging it; in that case the returned count equals the cap.
            while (animation.animState == AnimState.Playing && frames < maxFrames)
            {
                animation.Update(Frame);
                frames++;
            }
            return frames;
        }

        /// <summary>
        /// Compares each component with exact float equality, unlike the three-digit checks, so it
        /// proves the animation lands on the last key's value itself rather than near it.
        /// </summary>
        private static void AssertExactly(Vector3 expected, Vector3 actual)
        {
            Assert.Equal(expected.x, actual.x);
            Assert.Equal(expected.y, actual.y);
            Assert.Equal(expected.z, actual.z);
        }

        [Fact]
        public void KeysPlayToTheLastKeyCompletingOnceAndReversedPlayBackToTheFirst()
        {
            Transform target = new GameObject("Animated").transform;
            // An empty field leaves that key out of its track. Scale therefore runs from the first
            // key's 1 to the last key's (2,3,4) across the whole second, while position passes
            // through all three keys.
            TransformAniamtion animation = new TransformAniamtion(target, new[]
            {
                new TransformAniamtionData("0", "0,0,0", "", "1,1,1"),
                new TransformAniamtionData("0.5", "10,20,0", "", ""),
                new TransformAniamtionData("1", "100,-50,5", "", "2,3,4"),
            });
            int completed = 0;
            animation.onComplete += a => { completed++; Assert.Same(animation, a); };

            animation.Play();
            // At 0.25 s, position is halfway from key 0 to key 0.5, giving x = 5 and y = 10. Scale
            // is a quarter of the way from 1 to 2, giving 1.25.
            animation.Update(0.25f);
            Assert.Equal(5f, target.localPosition.x, 3);
            Assert.Equal(10f, target.localPosition.y, 3);
            Assert.Equal(1.25f, target.localScale.x, 3);
            PlayOut(animation);
            AssertExactly(new Vector3(100, -50, 5), target.localPosition);
            AssertExactly(new Vector3(2, 3, 4), target.localScale);
            Assert.Equal(AnimState.Completed, animation.animState);
            // One more Update after completion must not raise onComplete a second time.
            animation.Update(Frame);
            Assert.Equal(1, completed);

            // A reversed play runs from the end, so 0.25 s in is time 0.75. That is halfway from
            // (10,20) to (100,-50), giving x = 55 and y = -15.
            animation.Reversed();
            animation.Play();
            animation.Update(0.25f);
            Assert.Equal(55f, target.localPosition.x, 3);
            Assert.Equal(-15f, target.localPosition.y, 3);
            PlayOut(animation);
            AssertExactly(Vector3.zero, target.localPosition);
            AssertExactly(Vector3.one, target.localScale);
            Assert.Equal(2, completed);
            // A reversed play ends in eEnd rather than Completed, yet it still raises onComplete.
            Assert.Equal(AnimState.eEnd, animation.animState);
        }

        [Fact]
        public void StoppedOrDisposedAnimationsNeitherMoveNorComplete()
        {
            Transform target = new GameObject("Stopped").transform;
            TransformAniamtion animation = new TransformAniamtion(target, new[]
            {
                new TransformAniamtionData("0", "", "", "0,0,0"),
                new TransformAniamtionData("1", "", "", "1,1,1"),
            });
            int completed = 0;
            animation.onComplete += a => completed++;

            // An Update before Play is ignored: the state stays eReady, and the later 0.5 s step
            // still lands at scale 0.5.
            animation.Update(2f);
            Assert.Equal(AnimState.eReady, animation.animState);
            animation.Play();
            animation.Update(0.5f);
            animation.Stop();
            // After Stop, a 2 s step leaves scale at 0.5 and never reaches the last key, so
            // onComplete is not raised.
            animation.Update(2f);
            Assert.Equal(0.5f, target.localScale.x, 3);
            Assert.Equal(AnimState.Stop, animation.animState);

            animation.Play();
            // Clearing tweenTarget mid-play makes the next Update dispose the animation instead of
            // finishing it, and onComplete stays unraised.
            animation.tweenTarget = null;
            animation.Update(2f);
            Assert.Equal(AnimState.Disposed, animation.animState);
            Assert.Equal(0, completed);
        }

        /// <summary>The shipped panel assets, played as BaseView and the views play them.</summary>
        [Theory]
        [InlineData("CommanUIShow", true, 0f, 0f)]
        [InlineData("CommanUIHide", false, 0f, 700f)]
        [InlineData("CommanUIHideImmediately", false, 0f, 700f)]
        public void ShippedPanelAnimationsEndOnOrOffScreenWithinHalfASecond(string name, bool reversedAtHalfSpeed, float x, float y)
        {
            TextAsset asset = Resources.Load("zh_CN/Animations/" + name) as TextAsset;
            Transform panel = new GameObject(name).transform;
            TransformAniamtion animation = new TransformAniamtion(asset, panel);
            int completed = 0;
            animation.onComplete += a => completed++;
            animation.Play();
            // CommanUIShow is played reversed at half speed, so it ends at its asset's first key;
            // the two hide assets play forward.
            if (reversedAtHalfSpeed)
            {
                animation.Reversed();
                animation.speed = 0.5f;
            }
            // The position is overwritten after Play, so the end checks show that the animation
            // itself sets the final position.
            panel.localPosition = new Vector3(-1440, 0, 0);

            int frames = PlayOut(animation);

            AssertExactly(new Vector3(x, y, 0), panel.localPosition);
            Assert.Equal(1, completed);
            // 16 frames of 1/30 s is about 0.53 s, and the Immediately asset must finish in its
            // very first Update.
            Assert.InRange(frames, 1, name.EndsWith("Immediately") ? 1 : 16);
        }

        [Fact]
        public void StartAndEndPositionsRemapTheAssetsPositionTrack()
        {
            TextAsset asset = Resources.Load("zh_CN/Animations/SelectChapterFirst") as TextAsset;
            Transform panel = new GameObject("Remapped").transform;
            // The two extra vectors replace the asset's position track, which then starts at
            // (300,200,0) and ends at (-20,40,0).
            TransformAniamtion animation = new TransformAniamtion(asset, panel, new Vector3(300, 200, 0), new Vector3(-20, 40, 0));
            animation.Play();

            animation.Update(0f);
            AssertExactly(new Vector3(300, 200, 0), panel.localPosition);
            // At 0.2 s the panel is halfway between the two points: x = (300 + -20)/2 = 140 and y
            // = (200 + 40)/2 = 120.
            animation.Update(0.2f);
            Assert.Equal(140f, panel.localPosition.x, 3);
            Assert.Equal(120f, panel.localPosition.y, 3);
            PlayOut(animation);
            AssertExactly(new Vector3(-20, 40, 0), panel.localPosition);
        }

        [Fact]
        public void ATweenBegunFromAValueReachesToInOneOverSpeedSecondsAndFiresOnce()
        {
            GameObject go = new GameObject("Tweened");
            go.transform.localScale = Vector3.one;
            // Begin with a from value starts the scale at 0.001 and takes the current scale, one,
            // as to. As the test name has it, a speed of 2 means half a second.
            MyTweenScale tween = MyTweenScale.Begin(go, 2f, Vector3.one * 0.001f);
            tween.method = MyTweenBase.Method.BounceIn;
            int fired = 0;
            tween.tweenComplete = t => { fired++; Assert.Same(tween, t); };

            Assert.Equal(Vector3.one, tween.to);
            // After 14 frames the tween has not finished, and BounceIn keeps the scale below one.
            // After 10 more frames the scale lands exactly on one, the callback fires once and the
            // tween disables itself.
            InProcessGame.Frames(14);
            Assert.Equal(0, fired);
            Assert.True(go.transform.localScale.x < 1f);
            InProcessGame.Frames(10);
            AssertExactly(Vector3.one, go.transform.localScale);
            Assert.Equal(1, fired);
            Assert.False(tween.enabled);

            // Begin on an object that already has the tween returns the same component. With to
            // set beforehand to 0.001 and a speed of 10, the scale ends there within four frames
            // and the same callback fires a second time.
            tween.to = Vector3.one * 0.001f;
            Assert.Same(tween, MyTweenScale.Begin(go, 10f, Vector3.one));
            InProcessGame.Frames(4);
            AssertExactly(Vector3.one * 0.001f, go.transform.localScale);
            Assert.Equal(2, fired);
            Object.DestroyImmediate(go);
        }
        [Fact]
        public void ATranslatedViewSlidesInGrowingAndSlidesOutShrinking()
        {
            GameObject go = new GameObject("Translated");
            BaseView view = go.AddComponent<BaseView>();
            view.translateSpeed = 10f;
            // Initialize comes before Show; with translateSpeed 10, the slide in ends within four
            // frames at the origin and full scale.
            view.Initialize();
            view.Show();
            InProcessGame.Frames(4);
            AssertExactly(Vector3.zero, go.transform.localPosition);
            AssertExactly(Vector3.one, go.transform.localScale);
            Assert.Equal(BaseView.MyAnimationState.Showed, view.currentAnimationState);

            view.Hide();
            InProcessGame.Frames(4);
            // Hide slides the panel to 1.5 screen widths, which is 1.5 × 960 = 1440 with the
            // stub's fixed Screen width.
            AssertExactly(new Vector3(1.5f * Screen.width, 0, 0), go.transform.localPosition);
            // the position tween ends first and deactivates the panel, leaving the scale tween on its way down
            Assert.InRange(go.transform.localScale.x, 0.001f, 0.5f);
            Assert.False(go.activeSelf);
            Assert.Equal(BaseView.MyAnimationState.Hided, view.currentAnimationState);
            Object.DestroyImmediate(go);
        }

        [Fact]
        public void AnAnchorAskedOnceSitsAtItsScreenCornerAndStopsFollowing()
        {
            GameObject root = new GameObject("UI Root");
            // The asserts expect the anchor at (width/2, height/2) = (480, 320) in the panel's
            // local space under this root scale of 2/640 and a unit-scaled camera and panel.
            root.transform.localScale = Vector3.one * (2f / Screen.height);
            GameObject cameraObject = new GameObject("Camera");
            cameraObject.transform.parent = root.transform;
            cameraObject.transform.localScale = Vector3.one;
            Camera camera = cameraObject.AddComponent<Camera>();
            camera.orthographic = true;
            GameObject panel = new GameObject("Panel");
            panel.transform.parent = cameraObject.transform;
            panel.transform.localScale = Vector3.one;
            GameObject corner = new GameObject("AnchorTopRight");
            corner.transform.parent = panel.transform;
            MyUIAnchor anchor = corner.AddComponent<MyUIAnchor>();
            anchor.side = MyUIAnchor.Side.TopRight;
            anchor.uiCamera = camera;

            anchor.runOnlyOnce = true;
            anchor.repositionNow = true;
            // Start and Update are sent directly, so the anchor repositions without waiting for a
            // frame.
            anchor.SendMessage("Start");
            anchor.SendMessage("Update");

            Assert.Equal(Screen.width / 2f, corner.transform.localPosition.x, 2);
            Assert.Equal(Screen.height / 2f, corner.transform.localPosition.y, 2);
            // runOnlyOnce disables the anchor after its first reposition, so moving the panel and
            // running a frame leaves the corner's local x at 480.
            Assert.False(anchor.enabled);
            panel.transform.localPosition = new Vector3(-1440, 0, 0);
            PlayerLoop.RunFrame();
            Assert.Equal(Screen.width / 2f, corner.transform.localPosition.x, 2);
            Object.DestroyImmediate(root);
        }
    }
}
