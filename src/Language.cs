/// <summary>
/// English is the only language, with value 0.
/// </summary>
public enum Language {
	English
}
