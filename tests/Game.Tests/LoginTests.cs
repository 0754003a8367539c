/*
 * Tests drive the game from start-up through the loading screen to the login menu, and check what
 * stops it there: no network, another version, or a server notice. Each test makes a fresh Run
 * with command-line options, advances frames, then reads panel alphas or texts by path. Tests that
 * need a live server start one in-process on a free port, point the settings at it, and stop it in
 * finally. Other tests register small scenes to check the loading slider and the language tables.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// Alpha of the panel's CanvasGroup under Canvas; the tests read 1 as shown and 0 as
        /// hidden.
        /// </summary>
        static float Alpha(string panel) { return Run.Get<CanvasGroup>("Canvas/" + panel).alpha; }

        [Fact]
        public void StartRunsTheLoadingToTheLoginMenu()
        {
            var run = new Run("--version", "1.0", "--language", "English");
            run.Do("wait 5");
            Assert.Equal(1, Alpha("UILoginMenu"));
            Assert.Equal(0, Alpha("UILoading"));
            Assert.Equal("Connected. Entering the game...", Run.Get<Text>("Canvas/UILoading/Text").text);
        }

        [Fact]
        public void StartStopsAtNoNetworkOrAnOtherVersion()
        {
            new Run("--no-network").Do("wait 2");
            Assert.Equal(1, Alpha("UINetworkError"));
            Assert.Equal(0, Alpha("UILoading"));

            new Run("--version", "0.9").Do("wait 2");
            Assert.Equal(1, Alpha("UIUpdate"));
            Assert.Equal(0, Alpha("UILoginMenu"));
            // The address carries port 8890 because every new Run points the server settings back
            // at it.
            Assert.Equal("http://127.0.0.1:8890/update", Run.Get<UIUpdateControl>("Canvas/UIUpdate").url);
        }

        [Fact]
        public void StartShowsTheNoticeOfAServerStartedWithOne()
        {
            var server = new GameServer.Server { notice = "Back at noon" };
            server.Start(ServerTests.FreePort());
            try
            {
                var run = new Run("--version", "1.0");
                // This must come after the Run is made, since the Run constructor resets the
                // settings to 8890.
                Run.PointServersAt(server.Port);
                Run.Until(() => Run.Find("UIGamePublic/Notice").activeSelf);
                Assert.Equal("Back at noon", Run.Get<Text>("UIGamePublic/Notice/Content").text);
                run.Do("wait 2");
                // The notice still keeps the login menu hidden two seconds later.
                Assert.Equal(0, Alpha("UILoginMenu"));
            }
            finally { server.Stop(); }
        }

        [Fact]
        public void LoginWithTheServerDownLeavesTheMenuThenLogsInOnceItRuns()
        {
            int port = ServerTests.FreePort();
            // Nothing listens on this port yet, so the first login click neither shows Connecting
            // nor leaves the menu.
            var run = new Run("--device", "dev-late");
            Run.PointServersAt(port);
            run.Do("wait 5", "click ButtonLogin", "wait 1");
            Assert.False(Run.Find("UIGamePublic/Connecting").activeSelf);
            Assert.Equal(1, Alpha("UILoginMenu"));
            Assert.Empty(Engine.Exceptions);
            var server = new GameServer.Server();
            server.Start(port);
            try
            {
                run.Do("click ButtonLogin");
                Run.Until(() => run.Do("scene") == "UIGame");
            }
            finally
            {
                WebSocketInstance.Instance.Close(false);
                server.Stop();
            }
        }

        [Fact]
        public void LoadingScreenRunsItsSliderToHundredAndLoadsTheNextScene()
        {
            Engine.RegisterScene("NextForTest", () => new GameObject("Marker"));
            var run = new Run("--scene", "GameLoading");
            // Set before any frame runs, so the loading screen goes on to the registered test
            // scene instead of its own.
            UIEventManger.Instance.NextScene = "NextForTest";
            run.Do("frames 2");
            Assert.Equal("GameLoading", run.Do("scene"));
            Slider slider = Run.Get<Slider>("Canvas/Slider");
            run.Do("frames 3");
            // After five frames the slider is full while the scene is still GameLoading; two more
            // frames switch scenes.
            Assert.Equal(100, slider.value);
            run.Do("frames 2");
            Assert.Equal("NextForTest", run.Do("scene"));
            Assert.NotNull(Run.Find("Marker"));
        }
    
        [Theory]
        [InlineData("Chinese", "版本 1.0")]
        [InlineData("English", "Version 1.0")]
        public void TextsComeFromTheSystemLanguagesTable(string language, string version)
        {
            // A label whose VersionSet key is looked up in the table chosen by --language.
            Engine.RegisterScene("VersionForTest", () => Host.Build.Add<VersionSet>(Host.Build.Label("Version", null).gameObject, v => v.verKey = "ui_version_0001"));
            var run = new Run("--scene", "VersionForTest", "--version", "1.0", "--language", language);
            run.Do("frames 1");
            Assert.Equal(version, Run.Get<Text>("Version").text);
        }

        [Fact]
        public void AMissingKeyShowsTheKeyAndGetTextGivesEmpty()
        {
            new Run("--scene", "GameLoading");
            Assert.Equal("no_such_key", LocalizationT.Instance.Get("no_such_key").Text);
            Assert.Equal("", LocalizationT.Instance.GetText("no_such_key"));
            // StringFormat resolves error codes through the same tables.
            Assert.Equal("Not enough gold.", StringFormat.LocalizationStringFormat("error_101").Text);
        }
    }
}
