/*
 * Wires several small scene components under one inactive UI root, activates the root, and checks
 * each component after a frame. It covers off-screen cleanup, message broadcasting, a contact link
 * and a picture sequence that ends by loading the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Navigation = UI.Navigation;
using Xunit;

namespace Tests
{
    public class ComponentTests : GameTest
    {
        [Fact]
        public void SmallComponentsDoWhatTheSceneWiresThemFor()
        {
            var root = Build.Root("Scene", true);
            var navigation = Build.Add<Navigation>(root, "Navigation");
            var pages = Build.Add<Image>(root, "Story").gameObject.AddComponent<NextImage>();
            pages.NextSprites = new[] { Build.Named<Sprite>("page 2") };
            var shot = Build.Child(root, "Shot");
            // With OnlyDisable set, the shot is only switched off when it leaves the screen. The
            // scrap, tagged ammunition, is kept at x 9.5 but destroyed at y -6. Unity equality
            // makes a destroyed object compare equal to null.
            shot.AddComponent<DestroyWhenOutOfScreen>().OnlyDisable = true;
            var scrap = Build.Child(root, "Scrap");
            scrap.tag = "ammunition";
            scrap.AddComponent<DestroyWhenOutOfScreen>();
            var target = Build.Child(root, "Target");
            var hider = Build.Child(target, "Hider").AddComponent<DeactivateWhen>();
            var shouter = Build.Child(root, "Shouter").AddComponent<Broadcaster>();
            shouter.Target = target;
            var links = Build.Child(root, "Links").AddComponent<ReviewsUrl>();
            root.SetActive(true);
            Host.RunFrames(1);

            shot.transform.position = new Vector3(9.5f, 0f);
            scrap.transform.position = new Vector3(9.5f, 0f);
            Host.RunFrames(1);
            Assert.False(shot.activeSelf);
            Assert.False(scrap == null);
            scrap.transform.position = new Vector3(0f, -6f);
            Host.RunFrames(1);
            Assert.True(scrap == null);

            // Shouting from the Broadcaster leaves the target active. Broadcasting
            // ReallyDeactivate with true directly on the target hides the DeactivateWhen child.
            shouter.Shout("ReallyDeactivate");
            Assert.True(target.activeSelf);
            target.BroadcastMessage("ReallyDeactivate", true);
            Assert.False(hider.gameObject.activeSelf);

            // The body text is percent-encoded, with spaces as %20 and the plus sign as %2B, and
            // the result is read back from LastOpenedUrl.
            links.ContactUs("Great game + more");
            Assert.Equal("mailto:info@studio.example?subject=YAMGUN%20review&body=Great%20game%20%2B%20more", Application.LastOpenedUrl);

            // NextSprites holds one sprite. The first Next shows it, and the second, with no
            // sprites left, loads the menu scene.
            pages.Next();
            Assert.Equal("page 2", pages.GetComponent<Image>().sprite.name);
            pages.Next();
            Assert.Equal(Navigation.N_Menu, SceneManager.GetActiveScene().name);
        }
    }
}
