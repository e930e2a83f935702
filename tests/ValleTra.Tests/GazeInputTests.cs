/*
 * Drives the running app's VR rig frame by frame to check gaze and controller input. Each test
 * starts the rig and places collider-backed MenuButton targets around the camera. It then turns
 * the simulated head with Look and reads button callbacks, the selection radial, or scene and page
 * state. Look advances two frames after each turn, so assertions see the head already moved and
 * the gaze ray recast from there. The tests share one app instance, so every finally block
 * destroys what the test built and turns the head back to yaw 0, leaving the next test a neutral
 * view.
 */
using System;
using System.Collections.Generic;
using Gvr.Internal;
using UnityEngine;
using UnityEngine.UI;
using ValleTra;
using ValleTra.ThreeD;
using VRStandardAssets.Menu;
using VRStandardAssets.Utils;
using Xunit;

namespace ValleTra.Tests
{
    public class GazeInputTests
    {
        /// <summary>
        /// Blocks until the camera controller exists and its CheckInputCancel returns true, then
        /// lets two more frames pass before any test places targets or turns the head.
        /// </summary>
        private static void StartRig()
        {
            App.Start();
            App.RunUntil(() => ScriptManager.GetInstance().CameraController != null && ScriptManager.GetInstance().CameraController.CheckInputCancel());
            // The parts added when the rig completes start on the next frame.
            Host.RunFrames(2);
        }

        /// <summary>
        /// Turns the head (device rotation) to the yaw and pitch given, in degrees, and lets the head
        /// follow and the gaze ray be cast from there.
        /// </summary>
        private static void Look(float yaw, float pitch = 0f)
        {
            // Euler takes pitch as the x angle, so a positive pitch tips the view down and a
            // negative one up; yaw 90 faces +x.
            BaseVRDevice.GetDevice().HeadRotation = Quaternion.Euler(pitch, yaw, 0f);
            Host.RunFrames(2);
        }

        /// <summary>
        /// A gaze target 4 units away in the yaw direction given.
        /// </summary>
        private static T MakeButton<T>(string name, float yaw, Transform parent = null, float distance = 4f, Action<T> beforeAwake = null) where T : MenuButton
        {
            // The object starts inactive so that the components added below do not run Awake until
            // beforeAwake has configured them and SetActive(true) fires.
            var go = new GameObject(name);
            go.SetActive(false);
            go.transform.parent = parent;
            // Rotating (0, 0, distance) by the yaw places the target on a ring around the origin;
            // yaw 90 with the default distance gives (4, 0, 0).
            go.transform.position = Quaternion.Euler(0f, yaw, 0f) * new Vector3(0f, 0f, distance);
            // Giving the target the same yaw turns its thin box face-on to the camera at the
            // centre.
            go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
            // A 1-unit-wide face at 4 units spans about atan(0.5 / 4) ≈ 7° either side of its yaw.
            // Targets 30° apart therefore never overlap, and looking 30° away misses a target
            // entirely.
            go.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.2f);
            go.AddComponent<VRInteractiveItem>();
            T button = go.AddComponent<T>();
            if (beforeAwake != null)
            {
                beforeAwake(button);
            }
            go.SetActive(true);
            return button;
        }

        /// <summary>
        /// Holds the input for one frame and releases it for the next, so the code under test sees
        /// both a press edge and a release edge.
        /// </summary>
        private static void Press(Action<bool> set)
        {
            set(true);
            Host.RunFrame();
            set(false);
            Host.RunFrame();
        }

        private static void Click()
        {
            Press(down => Input.SetButton("Fire1", down));
        }

        [Fact]
        public void GazeOverFillsTheRadialAndSelectsClickSelectsAndADisabledButtonDoesNothing()
        {
            StartRig();
            // Looking away before the button exists means the turn to 90 below is a real enter,
            // which fires over exactly once.
            Look(120f);
            MenuButton button = MakeButton<MenuButton>("gazeButton", 90f);
            int over = 0, outs = 0, selected = 0;
            button.SetOnOver(null, p => over++);
            button.SetOnOut(null, p => outs++);
            button.SetOnSelected(null, p => selected++);
            button.OverDuration = 0.2f;
            try
            {
                Look(90f);
                Assert.Equal(1, over);
                // The radial records the object under the gaze in mOverObj, which is cleared again
                // when the gaze leaves.
                Assert.Same(button.gameObject, ScriptManager.GetInstance().CameraSelectionRadial.mOverObj);
                // The ring fills after its 0.5 s start and the button's OverDuration.
                App.RunUntil(() => selected == 1, 3f);
                // A click on the still-hovered button selects it again without waiting for the
                // ring, taking the count from 1 to 2.
                Click();
                Assert.Equal(2, selected);
                Look(120f);
                Assert.Equal(1, outs);
                Assert.Null(ScriptManager.GetInstance().CameraSelectionRadial.mOverObj);

                // With the button disabled, looking at it for a full second (longer than 0.5 s +
                // 0.2 s) and clicking must change no counter, and the radial must not track it.
                button.Enabled = false;
                Look(90f);
                // The condition never holds, so frames run for the whole second.
                Host.RunUntil(() => false, 1f);
                Click();
                Assert.Equal(2, selected);
                Assert.Equal(1, over);
                Assert.Null(ScriptManager.GetInstance().CameraSelectionRadial.mOverObj);
            }
            finally
            {
                UnityEngine.Object.Destroy(button.gameObject);
                Look(0f);
            }
        }

        [Fact]
        public void BackKeyReturnsToThePreviousScene()
        {
            StartRig();
            SceneManager sceneMgr = ScriptManager.GetInstance().SceneMgr;
            // Going to TwoD and then ThreeD leaves TwoD as the previous scene, which the Escape
            // press returns to.
            sceneMgr.SwithchToScene(SceneType.TwoDScene, SceneEntryPoint.TwoD, null);
            sceneMgr.SwithchToScene(SceneType.ThreeDScene, SceneEntryPoint.ThreeD, null);
            Press(down => Input.SetKey(KeyCode.Escape, down));
            Assert.Equal(SceneType.TwoDScene, sceneMgr.CurrentSceneType);
            // Going back again lands on ThreeD, so after a back the previous scene is the one just
            // left.
            sceneMgr.SwitchToPreviousScene();
            Assert.Equal(SceneType.ThreeDScene, sceneMgr.CurrentSceneType);
        }

        [Fact]
        public void BluetoothControllerSwitchesInputWithToastAndLaserAndItsKeysClickSwipeAndCancel()
        {
            StartRig();
            // App.Start hands back the entry object that native messages are delivered to through
            // SendMessage.
            GameObject entry = App.Start().gameObject;
            AbstractPlatformVRInput input = ScriptManager.GetInstance().AbstractPlatformVRInput;
            LineRenderer laser = ScriptManager.GetInstance().CameraController.CameraView.GuiReticle.GetComponent<LineRenderer>();
            var swipes = new List<object>();
            // Each swipe direction broadcast under OnGlobalSwipe is appended in order, so the list
            // can be compared with the presses made.
            MessageService.MessageReceiver onSwipe = swipes.Add;
            VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnGlobalSwipe, onSwipe);
            // Starting the gaze off the button keeps the ring from filling before the controller
            // connects.
            Look(30f);
            MenuButton button = MakeButton<MenuButton>("controllerButton", 90f);
            int selected = 0;
            button.SetOnSelected(null, p => selected++);
            button.OverDuration = 0.2f;
            try
            {
                Assert.False(laser.enabled);
                // On resume the app asks the native side for the connected input devices; the
                // answer, through the entry object, lists the controller and its key map is taken.
                Host.Pause(true);
                Host.Pause(false);
                // The device list answer carries the controller's name, the same name the later
                // status messages use before "|Disconnected".
                entry.SendMessage("MessageBluetoothConnectedDeviceAndroid", "syleVo VR");
                App.RunUntil(() => input.GetControllerConnected());
                Host.RunFrames(2);
                // While a controller is connected, reticle interaction is off and the laser line
                // on the reticle is drawn.
                Assert.False(input.EnableReticleInteract);
                Assert.Equal("手柄已连接", ToastManager.GetInstance().CurrentToast.Text);
                Assert.True(laser.enabled);

                // With a controller the ring grows but never fills; its confirm key selects.
                Look(90f);
                // 1.2 s is past the ring's 0.5 s start plus the 0.2 s OverDuration, so a gaze-only
                // setup would have selected by now.
                Host.RunUntil(() => false, 1.2f);
                Assert.Equal(0, selected);
                Press(down => Input.SetButton("JoystickButton0", down));
                Assert.Equal(1, selected);
                // Each axis goes back to 0 on release, so each press yields exactly one swipe:
                // axis 1 at +1 gives LEFT and axis 2 at −1 gives UP.
                Press(down => Input.SetAxis("JoystickAxis1", down ? 1f : 0f));
                Press(down => Input.SetAxis("JoystickAxis2", down ? -1f : 0f));
                Assert.Equal(new object[] { VRInput.SwipeDirection.LEFT, VRInput.SwipeDirection.UP }, swipes);
                // The navigator records Recommend as the place to return to from History, so the
                // controller's back button lands there.
                PageCtrlManager.GetInstance().SwitchToPage(PageType.History, WidgetType.None,
                    new Navigator(ViewType.SelectFilm, PageType.History, ViewType.SelectFilm, PageType.Recommend, WidgetType.None, null, true), null);
                Press(down => Input.SetButton("JoystickButton1", down));
                Assert.Equal(PageType.Recommend, PageCtrlManager.GetInstance().CurrentPage);

                entry.SendMessage("MessageBluetoothStatus", "syleVo VR|Disconnected");
                Host.RunFrame();
                Assert.False(input.GetControllerConnected());
                Assert.True(input.EnableReticleInteract);
                Assert.Equal("手柄连接已断开", ToastManager.GetInstance().CurrentToast.Text);
                Assert.False(laser.enabled);
                // After the disconnect, the confirm key no longer selects; the count stays at 1.
                Press(down => Input.SetButton("JoystickButton0", down));
                Assert.Equal(1, selected);

                // An input destroyed with its object no longer hears the controller's status.
                UnityEngine.Object.Destroy(new GameObject("destroyedInput").AddComponent<JoystickControllerInput>().gameObject);
                Host.RunFrame();
                var enabled = new List<object>();
                MessageService.MessageReceiver onEnabled = enabled.Add;
                VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageServiceKeys.OnCBControllerEnabled, onEnabled);
                entry.SendMessage("MessageBluetoothStatus", "syleVo VR|Disconnected");
                Host.RunFrame();
                VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnCBControllerEnabled, onEnabled);
                Assert.Single(enabled);
            }
            finally
            {
                // Leaving a controller connected would keep reticle interaction off for later
                // tests, so it is disconnected here if needed.
                if (input.GetControllerConnected())
                {
                    entry.SendMessage("MessageBluetoothStatus", "syleVo VR|Disconnected");
                }
                VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageServiceKeys.OnGlobalSwipe, onSwipe);
                // The up swipe paged the home page's recommend card: back to its first page.
                VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnGlobalSwipe, VRInput.SwipeDirection.DOWN);
                UnityEngine.Object.Destroy(button.gameObject);
                Look(0f);
            }
        }

        [Fact]
        public void LoadingAnimationSpinsAndBlocksGazeUntilItStops()
        {
            StartRig();
            Opening opening = ScriptManager.GetInstance().OpeningController;
            // The spinner is looked up by its path under the main camera's VR UI.
            Transform loading = ScriptManager.GetInstance().CameraController.CameraView.MainCamera.transform.Find("VRCameraUI/loading");
            Look(120f);
            MenuButton button = MakeButton<MenuButton>("loadingButton", 90f);
            int over = 0;
            button.SetOnOver(null, p => over++);
            try
            {
                opening.StartLoadingAnimation();
                Assert.True(loading.gameObject.activeSelf);
                // Its z angle is read before the head turns, so the comparison after three frames
                // shows it turned on its own.
                float angle = loading.localEulerAngles.z;
                Look(90f);
                Host.RunFrames(3);
                Assert.NotEqual(angle, loading.localEulerAngles.z);
                // While loading, the gaze rests on the button but no over event reaches it.
                Assert.Equal(0, over);

                opening.StopLoadingAnimation();
                Assert.False(loading.gameObject.activeSelf);
                // Once the spinner is hidden, over fires within two frames without any head
                // movement, so the gaze is re-evaluated where it already points.
                Host.RunFrames(2);
                Assert.Equal(1, over);
            }
            finally
            {
                // Stopping again in finally keeps the spinner from staying up if an assertion
                // failed while it ran.
                opening.StopLoadingAnimation();
                UnityEngine.Object.Destroy(button.gameObject);
                Look(0f);
            }
        }

        [Fact]
        public void GazingAtATabSelectsItAndReportsItsIndex()
        {
            StartRig();
            Look(0f);
            // The bar stays inactive until its sprites and tab count are set, so the
            // TabBarComponent first runs with them in place.
            var bar = new GameObject("tabBar");
            bar.SetActive(false);
            var normal = new Sprite[3];
            var select = new Sprite[3];
            for (int i = 0; i < 3; i++)
            {
                normal[i] = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
                select[i] = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
                // The tabs sit at yaw 60, 90 and 120, and each gets the Image whose sprite the bar
                // swaps.
                MakeButton<MenuButton>("tab" + i, 60f + 30f * i, bar.transform).gameObject.AddComponent<Image>();
            }
            TabBarComponent tabBar = bar.AddComponent<TabBarComponent>();
            tabBar.TabCount = 3;
            tabBar.TabNormalSprite = normal;
            tabBar.TabSelectSprite = select;
            var reported = new List<int>();
            try
            {
                bar.SetActive(true);
                tabBar.RegisterTabOverEvent(reported.Add);
                // After one frame, tab 0 shows its selected sprite, although no over event has
                // been reported yet.
                Host.RunFrame();
                // GetComponentsInChildren returns the images in child order, so images[i] belongs
                // to tab i.
                Image[] images = bar.GetComponentsInChildren<Image>();
                Assert.Same(select[0], images[0].sprite);

                Look(120f);
                Look(90f);
                // Looking at 120 and then 90 reports indices 2 and 1 in that order. Only the last
                // tab looked at keeps its selected sprite; tab 0 goes back to normal.
                Assert.Equal(new[] { 2, 1 }, reported);
                Assert.Same(normal[0], images[0].sprite);
                Assert.Same(select[1], images[1].sprite);
                Assert.Same(normal[2], images[2].sprite);
            }
            finally
            {
                UnityEngine.Object.Destroy(bar);
                Look(0f);
            }
        }

        [Fact]
        public void ABlockingItemKeepsOverAndClickFromTheItemsBehindIt()
        {
            StartRig();
            Look(120f);
            // Both buttons sit at yaw 90, front at 3 units and back at 5, so one gaze ray passes
            // through both.
            MenuButton front = MakeButton<MenuButton>("frontButton", 90f, null, 3f);
            MenuButton back = MakeButton<MenuButton>("backButton", 90f, null, 5f);
            int frontSelected = 0, backSelected = 0, backOver = 0, backOut = 0;
            front.SetOnSelected(null, p => frontSelected++);
            back.SetOnSelected(null, p => backSelected++);
            back.SetOnOver(null, p => backOver++);
            back.SetOnOut(null, p => backOut++);
            try
            {
                Look(90f);
                Click();
                // Without BlockRay the ray reaches the back button too, so one click selects both
                // and back also got its over.
                Assert.Equal(new[] { 1, 1, 1 }, new[] { frontSelected, backSelected, backOver });

                // A blocker coming in front of the hovered item takes its place.
                Vector3 frontPosition = front.transform.position;
                // The front button is moved out of the ray before BlockRay is set. Moving it back
                // then shows a blocker arriving in front of an item that is already hovered.
                front.transform.position = Vector3.down * 100f;
                Host.RunFrame();
                front.GetComponent<VRInteractiveItem>().BlockRay = true;
                front.transform.position = frontPosition;
                Host.RunFrame();
                // The blocker's arrival sends out to the back button once, and the next click
                // selects only the front.
                Assert.Equal(1, backOut);
                Click();
                Assert.Equal(new[] { 2, 1, 1 }, new[] { frontSelected, backSelected, backOver });
            }
            finally
            {
                UnityEngine.Object.Destroy(front.gameObject);
                UnityEngine.Object.Destroy(back.gameObject);
                Look(0f);
            }
        }

        [Fact]
        public void MovingTheGazeWhileTheRingFillsSelectsOnlyTheButtonNowLookedAt()
        {
            StartRig();
            Look(0f);
            MenuButton first = MakeButton<MenuButton>("firstButton", 90f);
            MenuButton second = MakeButton<MenuButton>("secondButton", 120f);
            int firstSelected = 0, secondSelected = 0;
            first.SetOnSelected(null, p => firstSelected++);
            second.SetOnSelected(null, p => secondSelected++);
            // The first button needs 0.5 s + 1 s of gaze and gets only 0.8 s. The second needs 0.5
            // s + 0.3 s.
            first.OverDuration = 1f;
            second.OverDuration = 0.3f;
            try
            {
                Look(90f);
                Host.RunUntil(() => false, 0.8f);
                Look(120f);
                App.RunUntil(() => secondSelected == 1, 3f);
                // The extra 0.8 s shows the first button's partial fill is not carried over to
                // select it later.
                Host.RunUntil(() => false, 0.8f);
                Assert.Equal(0, firstSelected);
                Assert.Equal(1, secondSelected);
            }
            finally
            {
                UnityEngine.Object.Destroy(first.gameObject);
                UnityEngine.Object.Destroy(second.gameObject);
                Look(0f);
            }
        }

        [Fact]
        public void ImageAndTextureButtonsSwapTheirLookOnGazeAndActiveModeFiresAfterItsDelay()
        {
            StartRig();
            Look(0f);
            Sprite normal = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
            Sprite over = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
            Texture overTexture = new Texture2D(2, 2);
            // beforeAwake sets the sprites and modes before the buttons' Awake runs.
            ImageButton image = MakeButton<ImageButton>("imageButton", 90f, null, 4f, b =>
            {
                b.gameObject.AddComponent<Image>();
                b.NormalText = normal;
                b.OverText = over;
            });
            TextureButton texture = MakeButton<TextureButton>("textureButton", 120f, null, 4f, b =>
            {
                b.gameObject.AddComponent<RawImage>();
                b.OverText = overTexture;
                b.bActiveMode = true;
            });
            int imageSelected = 0, active = 0, cancelled = 0;
            image.SetOnSelected(null, p => imageSelected++);
            image.OverDuration = 0.2f;
            texture.SetHandleActive(null, p => active++);
            texture.SetHandleCancel(null, p => cancelled++);
            try
            {
                Look(90f);
                Assert.Same(over, image.GetComponent<Image>().sprite);
                App.RunUntil(() => imageSelected == 1, 3f);

                Look(120f);
                Assert.Same(normal, image.GetComponent<Image>().sprite);
                Assert.Same(overTexture, texture.GetComponent<RawImage>().texture);
                // With bActiveMode, the texture button becomes active as soon as it is gazed at,
                // but its active handler fires only after a delay that fits within 2 s.
                Assert.True(texture.IsActive);
                Assert.Equal(0, active);
                App.RunUntil(() => active == 1, 2f);
                Look(0f);
                // Looking away from an active texture button fires cancel once and clears
                // IsActive.
                Assert.Equal(1, cancelled);
                Assert.False(texture.IsActive);
            }
            finally
            {
                UnityEngine.Object.Destroy(image.gameObject);
                UnityEngine.Object.Destroy(texture.gameObject);
                Look(0f);
            }
        }

        [Fact]
        public void GazeClickOnTheResetControlRecentresTheView()
        {
            StartRig();
            GameObject resetButton = null;
            // The app builds the reset control itself, so the test waits until the object exists
            // with a MenuButton on it.
            App.RunUntil(() => (resetButton = GameObject.Find("resetButton")) != null && resetButton.GetComponents<MenuButton>().Length > 0);
            // A returning user: the first-use guide stays off.
            PlayerPrefs.SetInt("reset_view_happened ", 1);
            try
            {
                // The control floats 3.8 up and 6.492 out in the direction looked at.
                Look(90f, -Mathf.Atan2(3.8f, 6.492f) * Mathf.Rad2Deg);
                Assert.Equal(6.492f, resetButton.transform.position.x, 2);
                Click();
                // The click resets the device rotation at once; the camera's yaw follows one frame
                // later.
                Assert.Equal(Quaternion.identity, BaseVRDevice.GetDevice().HeadRotation);
                Host.RunFrame();
                Assert.Equal(0f, ScriptManager.GetInstance().CameraController.GetCameraRotation().eulerAngles.y, 2);
            }
            finally
            {
                PlayerPrefs.DeleteKey("reset_view_happened ");
                Look(0f);
            }
        }
    }
}
