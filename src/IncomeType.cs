/// <summary>
/// Income sources, with values 0 (Ads) to 2 (IAP).
/// </summary>
public enum IncomeType {
	Ads,
	Crown,
	IAP
}
