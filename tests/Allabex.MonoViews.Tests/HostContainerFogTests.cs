using System.Diagnostics;
using System.Drawing;
using System.Threading;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Abstract.Fog;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.Views.Abstract.HostContainer.Style;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // 065 fog: the level a fog resolves to and fades to, and the medium snapshot preset.
    public class HostContainerFogTests
    {
        // An explicit alpha with the Transparent blend mode keeps the given level.
        [Fact]
        public void TransparentFogResolvesToTheGivenLevel()
        {
            var fog = new Fog(new MonoAppearance(), MonoAlphaBlendMode.Transparent, MonoAlpha.UseAlphaLevel, 120, 5);

            Assert.Equal(120, fog.AlphaLevelResolved);
        }

        // A fade whose step does not divide the distance from 255 ends at the fog's level.
        [Fact]
        public void FadeEndsAtTheFogsLevel()
        {
            var appearance = new MonoAppearance { ImageBackground = new Bitmap(1, 1) };
            var fog = new Fog(appearance, MonoAlphaBlendMode.Optimized, MonoAlpha.UseAlphaLevel, 100, 40);
            FogAnimator.Animate(fog, null);
            try
            {
                var watch = Stopwatch.StartNew();
                while (appearance.AlphaLevel != 100 && watch.ElapsedMilliseconds < 1000)
                {
                    Thread.Sleep(50);
                    FogAnimator.UpdateAlphaLevel(fog);
                }

                Assert.Equal(100, appearance.AlphaLevel);
            }
            finally
            {
                FogAnimator.StopAnimate(fog, null);
            }
        }

        // The medium preset fogs partly, unlike the transparent weak one.
        [Fact]
        public void MediumSnapshotFogIsPartlyOpaque()
        {
            Application.Init();
            var host = new MonoHostContainer();
            host.ApplyStyle(new HostContainerStyle { SnapshotTransparency = AlphaChannelTransparency.Medium });

            Assert.Equal(MonoAlpha.UseAlphaLevel, host.FogAlpha);
            Assert.InRange(host.FogAlphaLevel, (short)1, (short)254);
        }
    }
}
