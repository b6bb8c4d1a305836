/*
 * Runs the loading scene, checking that the bar passes 0.3 under a LOADING... label and keeps
 * filling until the Menu scene opens without errors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingTests
{
	[Fact]
	public void BarAndTextRiseThenMenuLoads()
	{
		Host.Start();
		Image bar = Host.Find<Image>("ProgressBar");
		Text text = Host.Find<Text>("Progress");
		Host.Until(() => bar.fillAmount > 0.3f);
		float fill = bar.fillAmount;
		Assert.StartsWith("LOADING...", text.text);
		Host.Until(() => Engine.Scene == "Menu");
		Assert.True(bar.fillAmount > fill);
		Assert.Empty(Engine.Errors);
	}
}
