/*
 * Checks that a Localization component loads its table in Awake and serves strings and singular or
 * plural unit words from it, and that GHTool.ParseRow splits CSV rows.
 */
using UnityEngine;
using Xunit;

public class LocalizationTests {
	[Fact]
	public void AwakeLoadsTheTableFromResources() {
		Host.Reset();
		new GameObject("GameModel").AddComponent<Localization>();

		Assert.Equal("Congratulations!", Localization.GetLocalizedString(1));
		Assert.Equal("If you like the game, please take a moment to rate it. Thanks for your support!", Localization.GetLocalizedString(27));
		Assert.Equal("coin", Localization.GetCoinString(1));
		Assert.Equal("coins", Localization.GetCoinString(500));
		// A count of 0 gives the singular word.
		Assert.Equal("diamond", Localization.GetDiamondString(0));
		Assert.Equal("diamonds", Localization.GetDiamondString(2));
		Assert.Equal("heart", Localization.GetHeartString(1));
		Assert.Equal("hearts", Localization.GetHeartString(3));

		// A missing id returns an empty string and logs an error that names the id.
		Assert.Equal(string.Empty, Localization.GetLocalizedString(999));
		Assert.Contains(Host.Logs, iLog => iLog.StartsWith("Error:") && iLog.Contains("999"));
	}

	[Fact]
	public void ParseRowKeepsCommasAndQuotesInQuotedFields() {
		// A doubled quote inside quotes becomes one quote.
		Assert.Equal(new[] { "7", "", "a, \"b\"", "c" }, GHTool.ParseRow("7,,\"a, \"\"b\"\"\",c"));
	}
}
