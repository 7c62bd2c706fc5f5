/*
 * Decides, for East Asian line breaking, whether a line may end on one character and whether the
 * next line may start with the following one. NeedsSpacing and ShouldInsertBreak copy the caller's
 * cursor and move the copy to the next relevant node with AdvanceToNextMark. They then call
 * UpdateRules to load the forbidden-character sets for the languages of both nodes. Those sets
 * come from custom strings in the options or from built-in per-language tables, which change with
 * the strict and reduced flags. The loaded sets and the language pair they belong to are cached
 * between calls and rebuilt only when either language changes.
 */
using System;

internal sealed class KinsokuRules
{
	/// <summary>
	/// A custom string is kept only when CharacterClassifier.smethod_3 accepts it. If only one side
	/// is kept, the other becomes empty, so the two are either both null or both set.
	/// </summary>
	internal KinsokuRules(TextFormatOptions options)
	{
		this.customNoStartChars = (CharacterClassifier.smethod_3(options.method_46()) ? options.method_46() : null);
		this.customNoEndChars = (CharacterClassifier.smethod_3(options.method_44()) ? options.method_44() : null);
		if (this.customNoEndChars == null && this.customNoStartChars != null)
		{
			this.customNoEndChars = string.Empty;
		}
		if (this.customNoStartChars == null && this.customNoEndChars != null)
		{
			this.customNoStartChars = string.Empty;
		}
		this.customLanguage = options.method_48();
		this.useStrictRules = options.method_50();
		this.reducedRules = options.method_89();
	}

	/// <summary>
	/// The current node must be kind 9217, the next mark must not be kind 9753, at least one of the
	/// two nodes must pass method_93, and they must not both pass smethod_2 on method_22. When
	/// method_66 is false the answer is true with no rule check. Otherwise both kinsoku tests
	/// decide, so a Japanese line ending in '（' gives false.
	/// </summary>
	internal bool NeedsSpacing(TextCursor cursor)
	{
		TextCursor next = new TextCursor(cursor);
		if (!KinsokuRules.AdvanceToNextMark(next))
		{
			return false;
		}
		ContentNode currentNode = cursor.method_13();
		ContentNode nextNode = next.method_13();
		if (currentNode.vmethod_45() == 9217)
		{
			if (nextNode.vmethod_45() == 9753)
			{
				return false;
			}
			if (!currentNode.method_93() && !nextNode.method_93())
			{
				return false;
			}
			if (CharClassifier.smethod_2(currentNode.method_22()) && CharClassifier.smethod_2(nextNode.method_22()))
			{
				return false;
			}
			LineBreakInfo info = cursor.method_13().method_61().method_25();
			if (!info.method_66())
			{
				return true;
			}
			this.UpdateRules(cursor.method_13(), next.method_13());
			return this.CanEndLine(cursor.method_7()) && this.CanStartLine(next.method_7());
		}
		return false;
	}

	/// <summary>
	/// Returns true when method_66 is false or no later mark exists. Otherwise only the next
	/// character is tested, so a following Japanese '。' yields false.
	/// </summary>
	internal bool ShouldInsertBreak(TextCursor cursor)
	{
		LineBreakInfo info = cursor.method_13().method_61().method_25();
		if (!info.method_66())
		{
			return true;
		}
		TextCursor next = new TextCursor(cursor);
		if (!KinsokuRules.AdvanceToNextMark(next))
		{
			return true;
		}
		this.UpdateRules(cursor.method_13(), next.method_13());
		return this.CanStartLine(next.method_7());
	}

	/// <summary>
	/// A language of 0 is inferred from the node text: JapaneseJapan when smethod_17 accepts it,
	/// otherwise ChineseChina.
	/// </summary>
	private Language GetLanguage(ContentNode node)
	{
		if (node.method_66().method_69() == 0)
		{
			if (!CharacterClassifierBase.smethod_17(node.vmethod_46()))
			{
				return Language.ChineseChina;
			}
			return Language.JapaneseJapan;
		}
		else
		{
			return (Language)node.method_66().method_69();
		}
	}

	/// <summary>
	/// Line-end characters follow the current node's language and line-start characters follow the
	/// next node's. Both sets are rebuilt only when either language differs from the cached pair.
	/// </summary>
	private void UpdateRules(ContentNode currentNode, ContentNode nextNode)
	{
		Language current = this.GetLanguage(currentNode);
		Language next = this.GetLanguage(nextNode);
		if (this.LanguagesChanged(current, next))
		{
			this.currentLanguage = current;
			this.nextLanguage = next;
			this.noEndChars = this.GetRuleChars(this.currentLanguage, this.customNoEndChars, true);
			this.noStartChars = this.GetRuleChars(this.nextLanguage, this.customNoStartChars, false);
		}
	}

	/// <summary>
	/// Custom characters are used only for the configured custom language and only when strict
	/// rules are off. Other languages get a built-in table when either classifier accepts the code.
	/// Anything else yields an empty string, which forbids nothing.
	/// </summary>
	private string GetRuleChars(Language language, string customChars, bool lineEnd)
	{
		string text = string.Empty;
		if (language == this.customLanguage && !this.useStrictRules && customChars != null)
		{
			text = customChars;
		}
		else if (CharClassifier.smethod_1((int)language) || CharClassifier.smethod_2((int)language))
		{
			switch (language)
			{
			case Language.ChineseTaiwan:
			case Language.ChineseHongKong:
			case Language.ChineseMacao:
				text = (lineEnd ? this.GetTraditionalChineseNoEnd() : this.GetTraditionalChineseNoStart());
				break;
			case Language.Japanese:
			case Language.JapaneseJapan:
				text = (lineEnd ? this.GetJapaneseNoEnd() : this.GetJapaneseNoStart());
				break;
			case Language.Korean:
			case Language.KoreanKorea:
				text = (lineEnd ? this.GetKoreanNoEnd() : this.GetKoreanNoStart());
				break;
			case Language.ChineseChina:
			case Language.ChineseSingapore:
				text = (lineEnd ? this.GetSimplifiedChineseNoEnd() : this.GetSimplifiedChineseNoStart());
				break;
			}
		}
		return text;
	}

	private string GetSimplifiedChineseNoEnd()
	{
		if (this.reducedRules)
		{
			return "([{·‘“〈《「『【〔〖（．［｛￡￥";
		}
		return "$([{£¥·‘“〈《「『【〔〖〝﹙﹛﹝＄（．［｛￡￥";
	}

	private string GetSimplifiedChineseNoStart()
	{
		if (this.reducedRules)
		{
			return "!),.:;?]}¨·ˇˉ―‖’”…∶、。〃〉》」』】〕〗！＂＇），．：；？］｀｜｝～￠";
		}
		return "!%),.:;>?]}¢¨°·ˇˉ―‖’”…‰′″›℃∶、。〃〉》」』】〕〗〞︶︺︾﹀﹄﹚﹜﹞！＂％＇），．：；？］｀｜｝～￠";
	}

	private string GetTraditionalChineseNoEnd()
	{
		if (this.reducedRules)
		{
			return string.Empty;
		}
		return "([{£¥‘“‵〈《「『【〔〝︵︷︹︻︽︿﹁﹃﹙﹛﹝（｛";
	}

	private string GetTraditionalChineseNoStart()
	{
		if (this.reducedRules)
		{
			return "!),.:;?]}¢·–—’”•‥…‧′╴、。〉》」』】〕〞︰︱︳︴︶︸︺︼︾﹀﹂﹄﹏﹐﹑﹒﹔﹕﹖﹚﹜﹞！），．：；？｜｝､";
		}
		return "!),.:;?]}¢·–—’”•‥…‧′╴、。〉》」』】〕〞︰︱︳︴︶︸︺︼︾﹀﹂﹄﹏﹐﹑﹒﹔﹕﹖﹗﹚﹜﹞！），．：；？］｜｝､";
	}

	private string GetJapaneseNoEnd()
	{
		return "$([\\{£¥‘“〈《「『【〔＄（［｛｢￡￥";
	}

	/// <summary>
	/// Strict mode also forbids small kana and the prolonged sound mark at the start of a line.
	/// </summary>
	private string GetJapaneseNoStart()
	{
		if (this.useStrictRules)
		{
			return "!%),.:;?]}¢°’”‰′″℃、。々〉》」』】〕ぁぃぅぇぉっゃゅょゎ゛゜ゝゞァィゥェォッャュョヮヵヶ・ーヽヾ！％），．：；？］｝｡｣､･ｧｨｩｪｫｬｭｮｯｰﾞﾟ￠";
		}
		return "!%),.:;?]}¢°’”‰′″℃、。々〉》」』】〕゛゜ゝゞ・ヽヾ！％），．：；？］｝｡｣､･ﾞﾟ￠";
	}

	private string GetKoreanNoEnd()
	{
		if (this.reducedRules)
		{
			return "([\\{£¥‘“〈《「『【〔＄（［｛￦";
		}
		return "$([\\{£¥‘“〈《「『【〔＄（［｛｢￡￥￦";
	}

	private string GetKoreanNoStart()
	{
		if (this.reducedRules)
		{
			return string.Empty;
		}
		return "!%),.:;?]}¢°’”′″℃〉》」』】〕！％），．：；？］｝￠";
	}

	private bool LanguagesChanged(Language current, Language next)
	{
		return current != this.currentLanguage || next != this.nextLanguage;
	}

	/// <summary>
	/// Moves the cursor it is given, which is why callers pass a copy. It stops on kinds 9217,
	/// 11285, 11284 or 9753 and returns false once method_2 reports no further node.
	/// </summary>
	internal static bool AdvanceToNextMark(TextCursor cursor)
	{
		bool found = cursor.method_2();
		while (found)
		{
			if (cursor.method_13().vmethod_45() == 9217 || cursor.method_13().vmethod_45() == 11285 || cursor.method_13().vmethod_45() == 11284)
			{
				break;
			}
			if (cursor.method_13().vmethod_45() == 9753)
			{
				break;
			}
			found = cursor.method_2();
		}
		return found;
	}

	/// <summary>
	/// An IndexOf result of -1 means the character is not in the forbidden set.
	/// </summary>
	private bool CanStartLine(char c)
	{
		return this.noStartChars.IndexOf(c) == -1;
	}

	private bool CanEndLine(char c)
	{
		return this.noEndChars.IndexOf(c) == -1;
	}

	/// <summary>
	/// Cached sets for the last language pair; UpdateRules replaces both together.
	/// </summary>
	private string noEndChars;

	private string noStartChars;

	private Language currentLanguage;

	private Language nextLanguage;

	private readonly string customNoEndChars;

	private readonly string customNoStartChars;

	private readonly Language customLanguage;

	private readonly bool useStrictRules;

	private readonly bool reducedRules;
}
