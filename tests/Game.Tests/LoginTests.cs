using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoadingScreenRunsItsSliderToHundredAndLoadsTheNextScene()
        {
            Engine.RegisterScene("NextForTest", () => new GameObject("Marker"));
            var run = new Run("--scene", "GameLoading");
            UIEventManger.Instance.NextScene = "NextForTest";
            run.Do("frames 2");
            Assert.Equal("GameLoading", run.Do("scene"));
            Slider slider = Run.Get<Slider>("Canvas/Slider");
            run.Do("frames 3");
            Assert.Equal(100, slider.value);
            run.Do("frames 2");
            Assert.Equal("NextForTest", run.Do("scene"));
            Assert.NotNull(Run.Find("Marker"));
        }
    }
}
