/*
 * Clicks each ad demo object through the runner's call command and checks the banner component's
 * shown flag, margins and alignment rules. It also checks the Java bridge line that the
 * AndroidJavaObject class prints to the console, which comes back in Run's output.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	public class AdTests : SceneTest
	{
		[Fact]
		public void ClickScriptsDriveBannerAndInterstitial()
		{
			var banner = UnityEngine.Object.FindObjectOfType<AdmobVNTIS>();
			Assert.Contains("AndroidJavaObject admob.admob(You've just clicked showBanner, 0)", Run("call clickToShowBanner OnMouseDown"));
			Assert.True(banner.BannerShown);
			Run("call clickToHideBanner OnMouseDown");
			Assert.False(banner.BannerShown);
			Run("call clickToShowMargin OnMouseDown");
			Assert.Equal(new UnityEngine.Vector2(.3f, .3f), banner.Margins);
			Run("call clickToShowRules OnMouseDown");
			Assert.Equal(new[] { AdmobVNTIS.Rules.ALIGN_PARENT_LEFT, AdmobVNTIS.Rules.CENTER_VERTICAL }, banner.CurrentRules);
			// Margin-then-align replaces the earlier two rules with the single bottom rule and
			// resets the margins.
			Run("call clickToShowMarginAndThenAlign OnMouseDown");
			Assert.Equal(new[] { AdmobVNTIS.Rules.ALIGN_PARENT_BOTTOM }, banner.CurrentRules);
			Assert.Equal(new UnityEngine.Vector2(.1f, 0), banner.Margins);
			Assert.Contains("admob.admob(this text show when AdOpened, 1)", Run("call clicktoloadinterstitial OnMouseDown"));
		}
	}
}
