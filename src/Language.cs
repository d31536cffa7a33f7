/// <summary>
/// Text language, saved with ES2. The order follows the language columns of TextConfig;
/// ChineseSimple and en are other names that some screens use for CNSimple and English.
/// </summary>
public enum Language
{
	CNSimple,
	CNTrad,
	English,
	Japanese,
	German,
	Swedish,
	Korean,
	Danish,
	Thai,
	Arabic,
	Portuguese,
	French,
	Russian,
	Vietnames,
	Turkish,
	none,
	ChineseSimple = CNSimple,
	en = English
}
