/*
 * Supplies four short labels (for commented, deleted and formatted items, plus a bracketed
 * placeholder for an object) chosen by the key that ResourceLoader.smethod_19() returns. A static
 * constructor fills four Hashtables once, each mapping a culture-style string key such as "de-AT",
 * "nl" or "zh-Hans" to label text. The four getters then only read those tables: each makes one
 * exact-match lookup and, when the key is absent, returns the English text written into that
 * getter. No code shown writes to the tables after the static constructor has finished, so every
 * later call is a pure read.
 */
using System.Collections;

internal sealed class LocalizedLabels
{
  /// <summary>
  /// Label table for commented items, keyed by strings compared with the default Hashtable
  /// equality. The match is therefore exact and case-sensitive: "en-us" would not find the "en-US"
  /// entry and would fall back to the English default. Only FillCommentedLabels writes this table,
  /// and only GetCommentedLabel reads it.
  /// </summary>
  private static readonly Hashtable commentedLabels = new Hashtable();
  /// <summary>
  /// Label table for deleted items. It uses the same kind of string keys and the same exact-match
  /// rule as commentedLabels. Only FillDeletedLabels writes it, and only GetDeletedLabel reads it.
  /// </summary>
  private static readonly Hashtable deletedLabels = new Hashtable();
  /// <summary>
  /// Placeholder table whose non-empty values are wrapped in angle brackets, for example
  /// "&lt;objet&gt;" under "fr". Only FillObjectLabels writes it, and only GetObjectLabel reads it.
  /// </summary>
  private static readonly Hashtable objectLabels = new Hashtable();
  /// <summary>
  /// Label table for formatted items. Only FillFormattedLabels writes it, and only
  /// GetFormattedLabel reads it.
  /// </summary>
  private static readonly Hashtable formattedLabels = new Hashtable();

  /// <summary>
  /// Private and empty, so the class cannot be instantiated. All other members are static, and
  /// callers reach them through the class name alone.
  /// </summary>
  private LocalizedLabels()
  {
  }

  /// <summary>
  /// The runtime runs this once, before the first access to any static member and after the four
  /// field initializers above have created empty Hashtables. Each Fill call writes only its own
  /// table, so swapping the order of the calls below changes no result. If any Fill call threw,
  /// later access to the class would fail with a TypeInitializationException instead of returning
  /// labels.
  /// </summary>
  static LocalizedLabels()
  {
    // FillObjectLabels runs before FillFormattedLabels even though it is declared after it. The
    // tables are independent, so this order has no effect.
    LocalizedLabels.FillCommentedLabels();
    LocalizedLabels.FillDeletedLabels();
    LocalizedLabels.FillObjectLabels();
    LocalizedLabels.FillFormattedLabels();
  }

  /// <summary>
  /// Reads the key from ResourceLoader.smethod_19() on every call and caches nothing, so each call
  /// reflects whatever that method returns at that moment. Hashtable's indexer returns null for a
  /// missing key, and ?? then supplies "Commented". Example: "nl" gives "Commentaar", while "nl-BE"
  /// is not a key and gives "Commented". A null key would make the Hashtable indexer throw
  /// ArgumentNullException before ?? is reached.
  /// </summary>
  internal static string GetCommentedLabel()
  {
    // The cast turns the stored object back into a string; a null from a missed lookup stays null
    // and is caught by ??. An entry stored as string.Empty is not null, so a key such as "eu"
    // returns an empty string rather than "Commented".
    return (string) LocalizedLabels.commentedLabels[ResourceLoader.smethod_19()] ?? "Commented";
  }

  /// <summary>
  /// Uses the same single exact lookup as GetCommentedLabel, with "Deleted" as the English default.
  /// Example: "sv-FI" gives "Utgår", "pt-AO" is absent and gives "Deleted", and "br-FR" gives an
  /// empty string because its entry is string.Empty.
  /// </summary>
  internal static string GetDeletedLabel()
  {
    return (string) LocalizedLabels.deletedLabels[ResourceLoader.smethod_19()] ?? "Deleted";
  }

  /// <summary>
  /// Uses the same lookup pattern, with "Formatted" as the default. Example: "es-MX" gives "Con
  /// formato", "de-BE" is absent and gives "Formatted", and "vi" also gives "Formatted" because
  /// that text is stored in the table for it.
  /// </summary>
  internal static string GetFormattedLabel()
  {
    return (string) LocalizedLabels.formattedLabels[ResourceLoader.smethod_19()] ?? "Formatted";
  }

  /// <summary>
  /// Uses the same lookup pattern; the default "&lt;object&gt;" is bracketed like the stored
  /// values. A caller therefore gets bracketed text both for a hit and for a miss. The exception is
  /// keys stored as string.Empty, such as "gl-ES", which return an empty string with no brackets.
  /// </summary>
  internal static string GetObjectLabel()
  {
    return (string) LocalizedLabels.objectLabels[ResourceLoader.smethod_19()] ?? "<object>";
  }

  /// <summary>
  /// Fills commentedLabels through the indexer setter, which adds a new key or replaces an existing
  /// one. A key written twice keeps its later value without an exception, unlike Hashtable.Add.
  /// Most languages get both a neutral key ("fr") and region keys ("fr-FR"), because the getter
  /// never shortens "fr-FR" to "fr". A region that is not listed falls through to the English
  /// default, not to its neutral entry.
  /// </summary>
  private static void FillCommentedLabels()
  {
    // Afrikaans gets a neutral key and one region key with the same text. This pair pattern
    // repeats for most languages below.
    LocalizedLabels.commentedLabels["af"] = "Kommentaar";
    LocalizedLabels.commentedLabels["af-ZA"] = "Kommentaar";
    LocalizedLabels.commentedLabels["sq"] = "Koment";
    LocalizedLabels.commentedLabels["sq-AL"] = "Koment";
    LocalizedLabels.commentedLabels["hy"] = "մեկնաբանություն";
    LocalizedLabels.commentedLabels["hy-AM"] = "մեկնաբանություն";
    // Keys stored with string.Empty return an empty label from GetCommentedLabel, not "Commented".
    // Removing such a line would make that key fall back to English instead.
    LocalizedLabels.commentedLabels["as-IN"] = string.Empty;
    LocalizedLabels.commentedLabels["az"] = string.Empty;
    // A script-tagged key such as "az-Cyrl-AZ" matches only when smethod_19 returns exactly that
    // text. A plain "az-AZ" is not a key and would get "Commented".
    LocalizedLabels.commentedLabels["az-Cyrl-AZ"] = string.Empty;
    LocalizedLabels.commentedLabels["az-Latn-AZ"] = string.Empty;
    LocalizedLabels.commentedLabels["ba-RU"] = string.Empty;
    LocalizedLabels.commentedLabels["eu"] = string.Empty;
    LocalizedLabels.commentedLabels["eu-ES"] = string.Empty;
    // Belarusian: "be" and "be-BY" share one value.
    LocalizedLabels.commentedLabels["be"] = "Kаментаваць";
    LocalizedLabels.commentedLabels["be-BY"] = "Kаментаваць";
    LocalizedLabels.commentedLabels["bn-BD"] = "মন্তব্য";
    LocalizedLabels.commentedLabels["bn-IN"] = "মন্তব্য";
    LocalizedLabels.commentedLabels["bs-Cyrl-BA"] = string.Empty;
    LocalizedLabels.commentedLabels["bs-Latn-BA"] = string.Empty;
    // "br-FR" is another string.Empty entry, so it returns an empty label rather than the English
    // default.
    LocalizedLabels.commentedLabels["br-FR"] = string.Empty;
    LocalizedLabels.commentedLabels["bg"] = "Коментар";
    LocalizedLabels.commentedLabels["bg-BG"] = "Коментар";
    LocalizedLabels.commentedLabels["ca"] = "Comentari";
    LocalizedLabels.commentedLabels["ca-ES"] = "Comentari";
    // Chinese appears only under the script keys "zh-Hans" and "zh-Hant", with different text for
    // each. A region key such as "zh-CN" or "zh-TW" is absent and yields "Commented".
    LocalizedLabels.commentedLabels["zh-Hans"] = "评论";
    LocalizedLabels.commentedLabels["zh-Hant"] = "評論";
    LocalizedLabels.commentedLabels["hr"] = "Komentirati";
    LocalizedLabels.commentedLabels["hr-HR"] = "Komentirati";
    // Croatian has three keys: neutral "hr" plus the regions "hr-HR" and "hr-BA".
    LocalizedLabels.commentedLabels["hr-BA"] = "Komentirati";
    LocalizedLabels.commentedLabels["cs"] = "Komentář";
    LocalizedLabels.commentedLabels["cs-CZ"] = "Komentář";
    LocalizedLabels.commentedLabels["da"] = "Kommentar";
    LocalizedLabels.commentedLabels["da-DK"] = "Kommentar";
    // Dutch appears only as the neutral "nl". Because the lookup is exact, "nl-NL" is absent and
    // returns "Commented", not "Commentaar".
    LocalizedLabels.commentedLabels["nl"] = "Commentaar";
    // The English entries hold the same text as the getter's default, so for these keys the result
    // is the same whether the lookup hits or misses.
    LocalizedLabels.commentedLabels["en"] = "Commented";
    LocalizedLabels.commentedLabels["en-AU"] = "Commented";
    LocalizedLabels.commentedLabels["en-BZ"] = "Commented";
    LocalizedLabels.commentedLabels["en-CA"] = "Commented";
    LocalizedLabels.commentedLabels["en-IN"] = "Commented";
    LocalizedLabels.commentedLabels["en-IE"] = "Commented";
    LocalizedLabels.commentedLabels["en-JM"] = "Commented";
    LocalizedLabels.commentedLabels["en-MY"] = "Commented";
    LocalizedLabels.commentedLabels["en-NZ"] = "Commented";
    LocalizedLabels.commentedLabels["en-PH"] = "Commented";
    LocalizedLabels.commentedLabels["en-SG"] = "Commented";
    LocalizedLabels.commentedLabels["en-ZA"] = "Commented";
    LocalizedLabels.commentedLabels["en-TT"] = "Commented";
    LocalizedLabels.commentedLabels["en-GB"] = "Commented";
    LocalizedLabels.commentedLabels["en-US"] = "Commented";
    LocalizedLabels.commentedLabels["en-ZW"] = "Commented";
    LocalizedLabels.commentedLabels["et"] = "Kommentaar";
    LocalizedLabels.commentedLabels["et-EE"] = "Kommentaar";
    LocalizedLabels.commentedLabels["fi"] = "Kommentti";
    LocalizedLabels.commentedLabels["fi-FI"] = "Kommentti";
    // French covers the neutral key and six region keys. A French region not listed here, such as
    // "fr-SN", gets "Commented".
    LocalizedLabels.commentedLabels["fr"] = "Commenter";
    LocalizedLabels.commentedLabels["fr-BE"] = "Commenter";
    LocalizedLabels.commentedLabels["fr-CA"] = "Commenter";
    LocalizedLabels.commentedLabels["fr-FR"] = "Commenter";
    LocalizedLabels.commentedLabels["fr-LU"] = "Commenter";
    LocalizedLabels.commentedLabels["fr-MC"] = "Commenter";
    LocalizedLabels.commentedLabels["fr-CH"] = "Commenter";
    LocalizedLabels.commentedLabels["fy-NL"] = "Commenter";
    // "gl-ES" is stored empty and returns "".
    LocalizedLabels.commentedLabels["gl-ES"] = string.Empty;
    LocalizedLabels.commentedLabels["ka"] = "კომენტარი";
    LocalizedLabels.commentedLabels["ka-GE"] = "კომენტარი";
    LocalizedLabels.commentedLabels["de"] = "Kommentar";
    LocalizedLabels.commentedLabels["de-AT"] = "Kommentar";
    LocalizedLabels.commentedLabels["de-DE"] = "Kommentar";
    LocalizedLabels.commentedLabels["de-LI"] = "Kommentar";
    LocalizedLabels.commentedLabels["de-LU"] = "Kommentar";
    LocalizedLabels.commentedLabels["de-CH"] = "Kommentar";
    // Greek stores a lower-case word; the getter returns it unchanged and applies no casing.
    LocalizedLabels.commentedLabels["el"] = "σχόλιο";
    LocalizedLabels.commentedLabels["el-GR"] = "σχόλιο";
    LocalizedLabels.commentedLabels["he"] = "הערה";
    LocalizedLabels.commentedLabels["he-IL"] = "הערה";
    LocalizedLabels.commentedLabels["hi"] = "टिप्पणी";
    LocalizedLabels.commentedLabels["hi-IN"] = "टिप्पणी";
    LocalizedLabels.commentedLabels["hu"] = "Hozzászólás";
    LocalizedLabels.commentedLabels["hu-HU"] = "Hozzászólás";
    LocalizedLabels.commentedLabels["is"] = "Athugasemd";
    LocalizedLabels.commentedLabels["is-IS"] = "Athugasemd";
    LocalizedLabels.commentedLabels["id"] = "Komentar";
    LocalizedLabels.commentedLabels["id-ID"] = "Komentar";
    // "ga-IE" stores the English word, so its result equals the fallback text even though it comes
    // from the table.
    LocalizedLabels.commentedLabels["ga-IE"] = "Commented";
    LocalizedLabels.commentedLabels["it"] = "Commento";
    LocalizedLabels.commentedLabels["it-IT"] = "Commento";
    LocalizedLabels.commentedLabels["it-CH"] = "Commento";
    LocalizedLabels.commentedLabels["ja"] = "コメント";
    LocalizedLabels.commentedLabels["ja-JP"] = "コメント";
    LocalizedLabels.commentedLabels["ko"] = "논평";
    LocalizedLabels.commentedLabels["ko-KR"] = "논평";
    LocalizedLabels.commentedLabels["lv"] = "Komentēt";
    LocalizedLabels.commentedLabels["lv-LV"] = "Komentēt";
    LocalizedLabels.commentedLabels["lt"] = "Komentuoti";
    LocalizedLabels.commentedLabels["lt-LT"] = "Komentuoti";
    LocalizedLabels.commentedLabels["mk"] = "Коментар";
    LocalizedLabels.commentedLabels["mk-MK"] = "Коментар";
    LocalizedLabels.commentedLabels["ms"] = "Komen";
    LocalizedLabels.commentedLabels["ms-BN"] = "Komen";
    LocalizedLabels.commentedLabels["ms-MY"] = "Komen";
    // "mt-MT" also stores the English word here, so its result equals the fallback text.
    LocalizedLabels.commentedLabels["mt-MT"] = "Commented";
    // Norwegian appears only as "no". Keys such as "nb-NO" or "nn-NO" miss and yield "Commented".
    LocalizedLabels.commentedLabels["no"] = "Kommentar";
    LocalizedLabels.commentedLabels["fa"] = "نظر";
    LocalizedLabels.commentedLabels["fa-IR"] = "نظر";
    LocalizedLabels.commentedLabels["pl"] = "Komentarz";
    LocalizedLabels.commentedLabels["pl-PL"] = "Komentarz";
    LocalizedLabels.commentedLabels["pt"] = "Comentar";
    LocalizedLabels.commentedLabels["pt-BR"] = "Comentar";
    LocalizedLabels.commentedLabels["pt-PT"] = "Comentar";
    LocalizedLabels.commentedLabels["ro"] = "Comentariu";
    LocalizedLabels.commentedLabels["ro-RO"] = "Comentariu";
    LocalizedLabels.commentedLabels["ru"] = "Примечание";
    LocalizedLabels.commentedLabels["ru-RU"] = "Примечание";
    // Serbian is listed as neutral "sr" and two Cyrillic-script keys only. A Latin-script Serbian
    // key would miss and get the English default.
    LocalizedLabels.commentedLabels["sr"] = "Коментар";
    LocalizedLabels.commentedLabels["sr-Cyrl-BA"] = "Коментар";
    LocalizedLabels.commentedLabels["sr-Cyrl-SP"] = "Коментар";
    LocalizedLabels.commentedLabels["sk"] = "Komentár";
    LocalizedLabels.commentedLabels["sk-SK"] = "Komentár";
    LocalizedLabels.commentedLabels["sl"] = "Komentar";
    LocalizedLabels.commentedLabels["sl-SI"] = "Komentar";
    // Spanish has the neutral key plus twenty region keys, all with one value. Adding a new region
    // means adding a matching line in each of the four Fill methods, or that region falls back to
    // English in whichever table lacks it.
    LocalizedLabels.commentedLabels["es"] = "Comentario";
    LocalizedLabels.commentedLabels["es-AR"] = "Comentario";
    LocalizedLabels.commentedLabels["es-BO"] = "Comentario";
    LocalizedLabels.commentedLabels["es-CL"] = "Comentario";
    LocalizedLabels.commentedLabels["es-CO"] = "Comentario";
    LocalizedLabels.commentedLabels["es-CR"] = "Comentario";
    LocalizedLabels.commentedLabels["es-DO"] = "Comentario";
    LocalizedLabels.commentedLabels["es-EC"] = "Comentario";
    LocalizedLabels.commentedLabels["es-SV"] = "Comentario";
    LocalizedLabels.commentedLabels["es-GT"] = "Comentario";
    LocalizedLabels.commentedLabels["es-HN"] = "Comentario";
    LocalizedLabels.commentedLabels["es-MX"] = "Comentario";
    LocalizedLabels.commentedLabels["es-NI"] = "Comentario";
    LocalizedLabels.commentedLabels["es-PA"] = "Comentario";
    LocalizedLabels.commentedLabels["es-PY"] = "Comentario";
    LocalizedLabels.commentedLabels["es-PE"] = "Comentario";
    LocalizedLabels.commentedLabels["es-PR"] = "Comentario";
    LocalizedLabels.commentedLabels["es-ES"] = "Comentario";
    LocalizedLabels.commentedLabels["es-US"] = "Comentario";
    LocalizedLabels.commentedLabels["es-UY"] = "Comentario";
    LocalizedLabels.commentedLabels["es-VE"] = "Comentario";
    LocalizedLabels.commentedLabels["sv"] = "Kommentar";
    LocalizedLabels.commentedLabels["sv-FI"] = "Kommentar";
    LocalizedLabels.commentedLabels["sv-SE"] = "Kommentar";
    LocalizedLabels.commentedLabels["th"] = "ความเห็น";
    LocalizedLabels.commentedLabels["th-TH"] = "ความเห็น";
    // Turkish is stored in lower case, as written, with no case conversion applied.
    LocalizedLabels.commentedLabels["tr"] = "yorum";
    LocalizedLabels.commentedLabels["tr-TR"] = "yorum";
    // "tk-TM" and "ug-CN" are stored empty, so they return "" rather than "Commented".
    LocalizedLabels.commentedLabels["tk-TM"] = string.Empty;
    LocalizedLabels.commentedLabels["ug-CN"] = string.Empty;
    LocalizedLabels.commentedLabels["uk"] = "Коментувати";
    LocalizedLabels.commentedLabels["uk-UA"] = "Коментувати";
    LocalizedLabels.commentedLabels["ur"] = "تبصرہ";
    LocalizedLabels.commentedLabels["ur-PK"] = "تبصرہ";
    // "vi" and "vi-VN" are the last commented entries; keys after these, alphabetically or
    // otherwise, are not present.
    LocalizedLabels.commentedLabels["vi"] = "Bình luận";
    LocalizedLabels.commentedLabels["vi-VN"] = "Bình luận";
  }

  /// <summary>
  /// Fills deletedLabels with the same write rules as FillCommentedLabels: the indexer setter is
  /// used, and a repeated key keeps its last value. As in that method, a region key missing here
  /// returns "Deleted" even when its neutral language key exists.
  /// </summary>
  private static void FillDeletedLabels()
  {
    LocalizedLabels.deletedLabels["af"] = "Geskrap";
    LocalizedLabels.deletedLabels["af-ZA"] = "Geskrap";
    // "sq" and "sq-AL" store the English word, identical to the getter's default "Deleted".
    LocalizedLabels.deletedLabels["sq"] = "Deleted";
    LocalizedLabels.deletedLabels["sq-AL"] = "Deleted";
    LocalizedLabels.deletedLabels["hy"] = "Ջնջված";
    LocalizedLabels.deletedLabels["hy-AM"] = "Ջնջված";
    // These string.Empty entries make GetDeletedLabel return "" for keys from "as-IN" through
    // "eu-ES".
    LocalizedLabels.deletedLabels["as-IN"] = string.Empty;
    LocalizedLabels.deletedLabels["az"] = string.Empty;
    LocalizedLabels.deletedLabels["az-Cyrl-AZ"] = string.Empty;
    LocalizedLabels.deletedLabels["az-Latn-AZ"] = string.Empty;
    LocalizedLabels.deletedLabels["ba-RU"] = string.Empty;
    LocalizedLabels.deletedLabels["eu"] = string.Empty;
    LocalizedLabels.deletedLabels["eu-ES"] = string.Empty;
    LocalizedLabels.deletedLabels["be"] = "Aддалены";
    LocalizedLabels.deletedLabels["be-BY"] = "Aддалены";
    LocalizedLabels.deletedLabels["bn-BD"] = "মোছা";
    LocalizedLabels.deletedLabels["bn-IN"] = "মোছা";
    // The two Bosnian script keys and "br-FR" are stored empty.
    LocalizedLabels.deletedLabels["bs-Cyrl-BA"] = string.Empty;
    LocalizedLabels.deletedLabels["bs-Latn-BA"] = string.Empty;
    LocalizedLabels.deletedLabels["br-FR"] = string.Empty;
    LocalizedLabels.deletedLabels["bg"] = "Изтрити";
    LocalizedLabels.deletedLabels["bg-BG"] = "Изтрити";
    LocalizedLabels.deletedLabels["ca"] = "Suprimit";
    LocalizedLabels.deletedLabels["ca-ES"] = "Suprimit";
    // Simplified and Traditional script keys hold different characters here. A region-only Chinese
    // key still misses and gets "Deleted".
    LocalizedLabels.deletedLabels["zh-Hans"] = "删除";
    LocalizedLabels.deletedLabels["zh-Hant"] = "刪除";
    LocalizedLabels.deletedLabels["hr"] = "Izbrisani";
    LocalizedLabels.deletedLabels["hr-HR"] = "Izbrisani";
    LocalizedLabels.deletedLabels["hr-BA"] = "Izbrisani";
    LocalizedLabels.deletedLabels["cs"] = "Smazané";
    LocalizedLabels.deletedLabels["cs-CZ"] = "Smazané";
    LocalizedLabels.deletedLabels["da"] = "Slettet";
    LocalizedLabels.deletedLabels["da-DK"] = "Slettet";
    // Dutch again has only the neutral key, so "nl-NL" returns "Deleted".
    LocalizedLabels.deletedLabels["nl"] = "Verwijderde";
    // The English entries equal the default, so a hit and a miss give the same text.
    LocalizedLabels.deletedLabels["en"] = "Deleted";
    LocalizedLabels.deletedLabels["en-AU"] = "Deleted";
    LocalizedLabels.deletedLabels["en-BZ"] = "Deleted";
    LocalizedLabels.deletedLabels["en-CA"] = "Deleted";
    LocalizedLabels.deletedLabels["en-IN"] = "Deleted";
    LocalizedLabels.deletedLabels["en-IE"] = "Deleted";
    LocalizedLabels.deletedLabels["en-JM"] = "Deleted";
    LocalizedLabels.deletedLabels["en-MY"] = "Deleted";
    LocalizedLabels.deletedLabels["en-NZ"] = "Deleted";
    LocalizedLabels.deletedLabels["en-PH"] = "Deleted";
    LocalizedLabels.deletedLabels["en-SG"] = "Deleted";
    LocalizedLabels.deletedLabels["en-ZA"] = "Deleted";
    LocalizedLabels.deletedLabels["en-TT"] = "Deleted";
    LocalizedLabels.deletedLabels["en-GB"] = "Deleted";
    LocalizedLabels.deletedLabels["en-US"] = "Deleted";
    LocalizedLabels.deletedLabels["en-ZW"] = "Deleted";
    LocalizedLabels.deletedLabels["et"] = "Kustutatud";
    LocalizedLabels.deletedLabels["et-EE"] = "Kustutatud";
    LocalizedLabels.deletedLabels["fi"] = "Poistettu";
    LocalizedLabels.deletedLabels["fi-FI"] = "Poistettu";
    LocalizedLabels.deletedLabels["fr"] = "Supprimé";
    LocalizedLabels.deletedLabels["fr-BE"] = "Supprimé";
    LocalizedLabels.deletedLabels["fr-CA"] = "Supprimé";
    LocalizedLabels.deletedLabels["fr-FR"] = "Supprimé";
    LocalizedLabels.deletedLabels["fr-LU"] = "Supprimé";
    LocalizedLabels.deletedLabels["fr-MC"] = "Supprimé";
    LocalizedLabels.deletedLabels["fr-CH"] = "Supprimé";
    LocalizedLabels.deletedLabels["fy-NL"] = "Supprimé";
    // "gl-ES" is stored empty for this label as well.
    LocalizedLabels.deletedLabels["gl-ES"] = string.Empty;
    LocalizedLabels.deletedLabels["ka"] = "ამოღებულია";
    LocalizedLabels.deletedLabels["ka-GE"] = "ამოღებულია";
    LocalizedLabels.deletedLabels["de"] = "Gelöscht";
    LocalizedLabels.deletedLabels["de-AT"] = "Gelöscht";
    LocalizedLabels.deletedLabels["de-DE"] = "Gelöscht";
    LocalizedLabels.deletedLabels["de-LI"] = "Gelöscht";
    LocalizedLabels.deletedLabels["de-LU"] = "Gelöscht";
    LocalizedLabels.deletedLabels["de-CH"] = "Gelöscht";
    LocalizedLabels.deletedLabels["el"] = "διαγράφεται";
    LocalizedLabels.deletedLabels["el-GR"] = "διαγράφεται";
    LocalizedLabels.deletedLabels["he"] = "נמחק";
    LocalizedLabels.deletedLabels["he-IL"] = "נמחק";
    LocalizedLabels.deletedLabels["hi"] = "हटाए गए";
    LocalizedLabels.deletedLabels["hi-IN"] = "हटाए गए";
    LocalizedLabels.deletedLabels["hu"] = "Törölt";
    LocalizedLabels.deletedLabels["hu-HU"] = "Törölt";
    LocalizedLabels.deletedLabels["is"] = "Eytt";
    LocalizedLabels.deletedLabels["is-IS"] = "Eytt";
    LocalizedLabels.deletedLabels["id"] = "Dihapus";
    LocalizedLabels.deletedLabels["id-ID"] = "Dihapus";
    // "ga-IE" holds Irish text in this table, while its entry in commentedLabels holds the English
    // word.
    LocalizedLabels.deletedLabels["ga-IE"] = "Scriosta";
    LocalizedLabels.deletedLabels["it"] = "Soppresso";
    LocalizedLabels.deletedLabels["it-IT"] = "Soppresso";
    LocalizedLabels.deletedLabels["it-CH"] = "Soppresso";
    LocalizedLabels.deletedLabels["ja"] = "削除";
    LocalizedLabels.deletedLabels["ja-JP"] = "削除";
    LocalizedLabels.deletedLabels["ko"] = "삭제";
    LocalizedLabels.deletedLabels["ko-KR"] = "삭제";
    LocalizedLabels.deletedLabels["lv"] = "Svītrots";
    LocalizedLabels.deletedLabels["lv-LV"] = "Svītrots";
    LocalizedLabels.deletedLabels["lt"] = "Ištrinta";
    LocalizedLabels.deletedLabels["lt-LT"] = "Ištrinta";
    LocalizedLabels.deletedLabels["mk"] = "Избришани";
    LocalizedLabels.deletedLabels["mk-MK"] = "Избришани";
    LocalizedLabels.deletedLabels["ms"] = "Dihapuskan";
    LocalizedLabels.deletedLabels["ms-BN"] = "Dihapuskan";
    LocalizedLabels.deletedLabels["ms-MY"] = "Dihapuskan";
    // "mt-MT" has Maltese text here, unlike its English entry in commentedLabels.
    LocalizedLabels.deletedLabels["mt-MT"] = "Imħassar";
    // Norwegian only as "no"; other Norwegian keys fall back to "Deleted".
    LocalizedLabels.deletedLabels["no"] = "Slettet";
    LocalizedLabels.deletedLabels["fa"] = "حذف شد";
    LocalizedLabels.deletedLabels["fa-IR"] = "حذف شد";
    LocalizedLabels.deletedLabels["pl"] = "Skasowany";
    LocalizedLabels.deletedLabels["pl-PL"] = "Skasowany";
    LocalizedLabels.deletedLabels["pt"] = "Excluídos";
    LocalizedLabels.deletedLabels["pt-BR"] = "Excluídos";
    LocalizedLabels.deletedLabels["pt-PT"] = "Excluídos";
    LocalizedLabels.deletedLabels["ro"] = "Eliminat";
    LocalizedLabels.deletedLabels["ro-RO"] = "Eliminat";
    LocalizedLabels.deletedLabels["ru"] = "Удалено";
    LocalizedLabels.deletedLabels["ru-RU"] = "Удалено";
    // Serbian keys mirror the Serbian keys in commentedLabels: neutral "sr" plus two Cyrillic
    // keys.
    LocalizedLabels.deletedLabels["sr"] = "Уклоњена";
    LocalizedLabels.deletedLabels["sr-Cyrl-BA"] = "Уклоњена";
    LocalizedLabels.deletedLabels["sr-Cyrl-SP"] = "Уклоњена";
    LocalizedLabels.deletedLabels["sk"] = "Zmazané";
    LocalizedLabels.deletedLabels["sk-SK"] = "Zmazané";
    LocalizedLabels.deletedLabels["sl"] = "Izbrisan";
    LocalizedLabels.deletedLabels["sl-SI"] = "Izbrisan";
    LocalizedLabels.deletedLabels["es"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-AR"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-BO"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-CL"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-CO"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-CR"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-DO"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-EC"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-SV"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-GT"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-HN"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-MX"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-NI"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-PA"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-PY"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-PE"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-PR"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-ES"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-US"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-UY"] = "Suprimido";
    LocalizedLabels.deletedLabels["es-VE"] = "Suprimido";
    // Swedish has the neutral key and two regions with one shared value.
    LocalizedLabels.deletedLabels["sv"] = "Utgår";
    LocalizedLabels.deletedLabels["sv-FI"] = "Utgår";
    LocalizedLabels.deletedLabels["sv-SE"] = "Utgår";
    LocalizedLabels.deletedLabels["th"] = "ที่ถูกลบ";
    LocalizedLabels.deletedLabels["th-TH"] = "ที่ถูกลบ";
    LocalizedLabels.deletedLabels["tr"] = "silinen";
    LocalizedLabels.deletedLabels["tr-TR"] = "silinen";
    // Empty entries: "tk-TM" and "ug-CN" return "" from GetDeletedLabel.
    LocalizedLabels.deletedLabels["tk-TM"] = string.Empty;
    LocalizedLabels.deletedLabels["ug-CN"] = string.Empty;
    LocalizedLabels.deletedLabels["uk"] = "Віддалений";
    LocalizedLabels.deletedLabels["uk-UA"] = "Віддалений";
    LocalizedLabels.deletedLabels["ur"] = "خارج کر دیا گیا";
    LocalizedLabels.deletedLabels["ur-PK"] = "خارج کر دیا گیا";
    // Vietnamese closes the deleted table.
    LocalizedLabels.deletedLabels["vi"] = "Đã bị xóa";
    LocalizedLabels.deletedLabels["vi-VN"] = "Đã bị xóa";
  }

  /// <summary>
  /// Fills formattedLabels with the same write rules as the other Fill methods. Although it is
  /// declared before FillObjectLabels, the static constructor calls it last, and that order makes
  /// no difference.
  /// </summary>
  private static void FillFormattedLabels()
  {
    LocalizedLabels.formattedLabels["af"] = "Geformatteerde";
    LocalizedLabels.formattedLabels["af-ZA"] = "Geformatteerde";
    // "sq" and "sq-AL" store the English text, equal to the default "Formatted".
    LocalizedLabels.formattedLabels["sq"] = "Formatted";
    LocalizedLabels.formattedLabels["sq-AL"] = "Formatted";
    LocalizedLabels.formattedLabels["hy"] = "ֆորմատի";
    LocalizedLabels.formattedLabels["hy-AM"] = "ֆորմատի";
    // string.Empty entries return "" from GetFormattedLabel instead of "Formatted".
    LocalizedLabels.formattedLabels["as-IN"] = string.Empty;
    LocalizedLabels.formattedLabels["az"] = string.Empty;
    LocalizedLabels.formattedLabels["az-Cyrl-AZ"] = string.Empty;
    LocalizedLabels.formattedLabels["az-Latn-AZ"] = string.Empty;
    LocalizedLabels.formattedLabels["ba-RU"] = string.Empty;
    LocalizedLabels.formattedLabels["eu"] = string.Empty;
    LocalizedLabels.formattedLabels["eu-ES"] = string.Empty;
    LocalizedLabels.formattedLabels["be"] = "Фарматаваны";
    LocalizedLabels.formattedLabels["be-BY"] = "Фарматаваны";
    LocalizedLabels.formattedLabels["bn-BD"] = "বিন্যাস করা";
    LocalizedLabels.formattedLabels["bn-IN"] = "বিন্যাস করা";
    LocalizedLabels.formattedLabels["bs-Cyrl-BA"] = string.Empty;
    LocalizedLabels.formattedLabels["bs-Latn-BA"] = string.Empty;
    LocalizedLabels.formattedLabels["br-FR"] = string.Empty;
    LocalizedLabels.formattedLabels["bg"] = "Форматиран";
    LocalizedLabels.formattedLabels["bg-BG"] = "Форматиран";
    // Catalan stores a two-word value. The getter returns it whole, with no trimming or splitting.
    LocalizedLabels.formattedLabels["ca"] = "Amb format";
    LocalizedLabels.formattedLabels["ca-ES"] = "Amb format";
    // Both Chinese script keys store the same text in this table, unlike in commentedLabels and
    // deletedLabels.
    LocalizedLabels.formattedLabels["zh-Hans"] = "格式化";
    LocalizedLabels.formattedLabels["zh-Hant"] = "格式化";
    LocalizedLabels.formattedLabels["hr"] = "Oblikovani";
    LocalizedLabels.formattedLabels["hr-HR"] = "Oblikovani";
    LocalizedLabels.formattedLabels["hr-BA"] = "Oblikovani";
    LocalizedLabels.formattedLabels["cs"] = "Formátovaný";
    LocalizedLabels.formattedLabels["cs-CZ"] = "Formátovaný";
    LocalizedLabels.formattedLabels["da"] = "Formateret";
    LocalizedLabels.formattedLabels["da-DK"] = "Formateret";
    // Dutch is only under "nl" here too; "nl-NL" yields "Formatted".
    LocalizedLabels.formattedLabels["nl"] = "Geformatteerde";
    // The English entries match the getter default.
    LocalizedLabels.formattedLabels["en"] = "Formatted";
    LocalizedLabels.formattedLabels["en-AU"] = "Formatted";
    LocalizedLabels.formattedLabels["en-BZ"] = "Formatted";
    LocalizedLabels.formattedLabels["en-CA"] = "Formatted";
    LocalizedLabels.formattedLabels["en-IN"] = "Formatted";
    LocalizedLabels.formattedLabels["en-IE"] = "Formatted";
    LocalizedLabels.formattedLabels["en-JM"] = "Formatted";
    LocalizedLabels.formattedLabels["en-MY"] = "Formatted";
    LocalizedLabels.formattedLabels["en-NZ"] = "Formatted";
    LocalizedLabels.formattedLabels["en-PH"] = "Formatted";
    LocalizedLabels.formattedLabels["en-SG"] = "Formatted";
    LocalizedLabels.formattedLabels["en-ZA"] = "Formatted";
    LocalizedLabels.formattedLabels["en-TT"] = "Formatted";
    LocalizedLabels.formattedLabels["en-GB"] = "Formatted";
    LocalizedLabels.formattedLabels["en-US"] = "Formatted";
    LocalizedLabels.formattedLabels["en-ZW"] = "Formatted";
    LocalizedLabels.formattedLabels["et"] = "Formaadis";
    LocalizedLabels.formattedLabels["et-EE"] = "Formaadis";
    LocalizedLabels.formattedLabels["fi"] = "Muotoiltu";
    LocalizedLabels.formattedLabels["fi-FI"] = "Muotoiltu";
    LocalizedLabels.formattedLabels["fr"] = "Formaté";
    LocalizedLabels.formattedLabels["fr-BE"] = "Formaté";
    LocalizedLabels.formattedLabels["fr-CA"] = "Formaté";
    LocalizedLabels.formattedLabels["fr-FR"] = "Formaté";
    LocalizedLabels.formattedLabels["fr-LU"] = "Formaté";
    LocalizedLabels.formattedLabels["fr-MC"] = "Formaté";
    LocalizedLabels.formattedLabels["fr-CH"] = "Formaté";
    LocalizedLabels.formattedLabels["fy-NL"] = "Formaté";
    // "gl-ES" is stored empty.
    LocalizedLabels.formattedLabels["gl-ES"] = string.Empty;
    LocalizedLabels.formattedLabels["ka"] = "ფორმატირებული";
    LocalizedLabels.formattedLabels["ka-GE"] = "ფორმატირებული";
    LocalizedLabels.formattedLabels["de"] = "Formatiert";
    LocalizedLabels.formattedLabels["de-AT"] = "Formatiert";
    LocalizedLabels.formattedLabels["de-DE"] = "Formatiert";
    LocalizedLabels.formattedLabels["de-LI"] = "Formatiert";
    LocalizedLabels.formattedLabels["de-LU"] = "Formatiert";
    LocalizedLabels.formattedLabels["de-CH"] = "Formatiert";
    LocalizedLabels.formattedLabels["el"] = "Διαμορφωμένη";
    LocalizedLabels.formattedLabels["el-GR"] = "Διαμορφωμένη";
    LocalizedLabels.formattedLabels["he"] = "מעוצב";
    LocalizedLabels.formattedLabels["he-IL"] = "מעוצב";
    LocalizedLabels.formattedLabels["hi"] = "स्वरूपित";
    LocalizedLabels.formattedLabels["hi-IN"] = "स्वरूपित";
    LocalizedLabels.formattedLabels["hu"] = "Formázott";
    LocalizedLabels.formattedLabels["hu-HU"] = "Formázott";
    LocalizedLabels.formattedLabels["is"] = "Sniðinn";
    LocalizedLabels.formattedLabels["is-IS"] = "Sniðinn";
    LocalizedLabels.formattedLabels["id"] = "Diformat";
    LocalizedLabels.formattedLabels["id-ID"] = "Diformat";
    // "ga-IE" has Irish text in this table.
    LocalizedLabels.formattedLabels["ga-IE"] = "Formáidithe";
    LocalizedLabels.formattedLabels["it"] = "Formattato";
    LocalizedLabels.formattedLabels["it-IT"] = "Formattato";
    LocalizedLabels.formattedLabels["it-CH"] = "Formattato";
    LocalizedLabels.formattedLabels["ja"] = "フォーマット済みの";
    LocalizedLabels.formattedLabels["ja-JP"] = "フォーマット済みの";
    LocalizedLabels.formattedLabels["ko"] = "서식";
    LocalizedLabels.formattedLabels["ko-KR"] = "서식";
    LocalizedLabels.formattedLabels["lv"] = "Formatēts";
    LocalizedLabels.formattedLabels["lv-LV"] = "Formatēts";
    LocalizedLabels.formattedLabels["lt"] = "Formatinio";
    LocalizedLabels.formattedLabels["lt-LT"] = "Formatinio";
    LocalizedLabels.formattedLabels["mk"] = "Форматираноиме";
    LocalizedLabels.formattedLabels["mk-MK"] = "Форматираноиме";
    LocalizedLabels.formattedLabels["ms"] = "Diformat";
    LocalizedLabels.formattedLabels["ms-BN"] = "Diformat";
    LocalizedLabels.formattedLabels["ms-MY"] = "Diformat";
    LocalizedLabels.formattedLabels["mt-MT"] = "Ifformattjat";
    // Norwegian only as "no".
    LocalizedLabels.formattedLabels["no"] = "Formatert";
    LocalizedLabels.formattedLabels["fa"] = "قالب دار";
    LocalizedLabels.formattedLabels["fa-IR"] = "قالب دار";
    LocalizedLabels.formattedLabels["pl"] = "Sformatowany";
    LocalizedLabels.formattedLabels["pl-PL"] = "Sformatowany";
    LocalizedLabels.formattedLabels["pt"] = "Formatado";
    LocalizedLabels.formattedLabels["pt-BR"] = "Formatado";
    LocalizedLabels.formattedLabels["pt-PT"] = "Formatado";
    LocalizedLabels.formattedLabels["ro"] = "Formatat";
    LocalizedLabels.formattedLabels["ro-RO"] = "Formatat";
    LocalizedLabels.formattedLabels["ru"] = "Отформатировано";
    LocalizedLabels.formattedLabels["ru-RU"] = "Отформатировано";
    LocalizedLabels.formattedLabels["sr"] = "Форматиран";
    LocalizedLabels.formattedLabels["sr-Cyrl-BA"] = "Форматиран";
    LocalizedLabels.formattedLabels["sr-Cyrl-SP"] = "Форматиран";
    LocalizedLabels.formattedLabels["sk"] = "Formátovaný";
    LocalizedLabels.formattedLabels["sk-SK"] = "Formátovaný";
    LocalizedLabels.formattedLabels["sl"] = "Oblikovano";
    LocalizedLabels.formattedLabels["sl-SI"] = "Oblikovano";
    // Spanish stores a two-word value under the neutral key and every listed region.
    LocalizedLabels.formattedLabels["es"] = "Con formato";
    LocalizedLabels.formattedLabels["es-AR"] = "Con formato";
    LocalizedLabels.formattedLabels["es-BO"] = "Con formato";
    LocalizedLabels.formattedLabels["es-CL"] = "Con formato";
    LocalizedLabels.formattedLabels["es-CO"] = "Con formato";
    LocalizedLabels.formattedLabels["es-CR"] = "Con formato";
    LocalizedLabels.formattedLabels["es-DO"] = "Con formato";
    LocalizedLabels.formattedLabels["es-EC"] = "Con formato";
    LocalizedLabels.formattedLabels["es-SV"] = "Con formato";
    LocalizedLabels.formattedLabels["es-GT"] = "Con formato";
    LocalizedLabels.formattedLabels["es-HN"] = "Con formato";
    LocalizedLabels.formattedLabels["es-MX"] = "Con formato";
    LocalizedLabels.formattedLabels["es-NI"] = "Con formato";
    LocalizedLabels.formattedLabels["es-PA"] = "Con formato";
    LocalizedLabels.formattedLabels["es-PY"] = "Con formato";
    LocalizedLabels.formattedLabels["es-PE"] = "Con formato";
    LocalizedLabels.formattedLabels["es-PR"] = "Con formato";
    LocalizedLabels.formattedLabels["es-ES"] = "Con formato";
    LocalizedLabels.formattedLabels["es-US"] = "Con formato";
    LocalizedLabels.formattedLabels["es-UY"] = "Con formato";
    LocalizedLabels.formattedLabels["es-VE"] = "Con formato";
    LocalizedLabels.formattedLabels["sv"] = "Formaterad";
    LocalizedLabels.formattedLabels["sv-FI"] = "Formaterad";
    LocalizedLabels.formattedLabels["sv-SE"] = "Formaterad";
    LocalizedLabels.formattedLabels["th"] = "ที่จัดรูปแบบ";
    LocalizedLabels.formattedLabels["th-TH"] = "ที่จัดรูปแบบ";
    LocalizedLabels.formattedLabels["tr"] = "Biçimli";
    LocalizedLabels.formattedLabels["tr-TR"] = "Biçimli";
    // "tk-TM" and "ug-CN" are stored empty and return "".
    LocalizedLabels.formattedLabels["tk-TM"] = string.Empty;
    LocalizedLabels.formattedLabels["ug-CN"] = string.Empty;
    LocalizedLabels.formattedLabels["uk"] = "Форматована";
    LocalizedLabels.formattedLabels["uk-UA"] = "Форматована";
    LocalizedLabels.formattedLabels["ur"] = "فارمیٹڈ";
    LocalizedLabels.formattedLabels["ur-PK"] = "فارمیٹڈ";
    // "vi" and "vi-VN" store the English word, so they return the same text as a miss would.
    LocalizedLabels.formattedLabels["vi"] = "Formatted";
    LocalizedLabels.formattedLabels["vi-VN"] = "Formatted";
  }

  /// <summary>
  /// Fills objectLabels. Every non-empty value is wrapped in angle brackets, matching the bracketed
  /// default in GetObjectLabel. Code that strips or tests for the brackets therefore sees them on
  /// both hits and misses, except for string.Empty entries.
  /// </summary>
  private static void FillObjectLabels()
  {
    LocalizedLabels.objectLabels["af"] = "<voorwerp>";
    LocalizedLabels.objectLabels["af-ZA"] = "<voorwerp>";
    // "sq", "sq-AL", "nl" and the English keys all store "<object>", the same text as the default.
    LocalizedLabels.objectLabels["sq"] = "<object>";
    LocalizedLabels.objectLabels["sq-AL"] = "<object>";
    LocalizedLabels.objectLabels["hy"] = "<օբյեկտ>";
    LocalizedLabels.objectLabels["hy-AM"] = "<օբյեկտ>";
    // string.Empty entries return an empty string from GetObjectLabel, without brackets.
    LocalizedLabels.objectLabels["as-IN"] = string.Empty;
    LocalizedLabels.objectLabels["az"] = string.Empty;
    LocalizedLabels.objectLabels["az-Cyrl-AZ"] = string.Empty;
    LocalizedLabels.objectLabels["az-Latn-AZ"] = string.Empty;
    LocalizedLabels.objectLabels["ba-RU"] = string.Empty;
    LocalizedLabels.objectLabels["eu"] = string.Empty;
    LocalizedLabels.objectLabels["eu-ES"] = string.Empty;
    // The Belarusian value contains an apostrophe inside the brackets; it is stored and returned
    // as written.
    LocalizedLabels.objectLabels["be"] = "<аб'ект>";
    LocalizedLabels.objectLabels["be-BY"] = "<аб'ект>";
    LocalizedLabels.objectLabels["bn-BD"] = "<উদ্দেশ্য>";
    LocalizedLabels.objectLabels["bn-IN"] = "<উদ্দেশ্য>";
    LocalizedLabels.objectLabels["bs-Cyrl-BA"] = string.Empty;
    LocalizedLabels.objectLabels["bs-Latn-BA"] = string.Empty;
    LocalizedLabels.objectLabels["br-FR"] = string.Empty;
    LocalizedLabels.objectLabels["bg"] = "<обект>";
    LocalizedLabels.objectLabels["bg-BG"] = "<обект>";
    LocalizedLabels.objectLabels["ca"] = "<objecte>";
    LocalizedLabels.objectLabels["ca-ES"] = "<objecte>";
    // Both Chinese script keys share one value here.
    LocalizedLabels.objectLabels["zh-Hans"] = "<目的>";
    LocalizedLabels.objectLabels["zh-Hant"] = "<目的>";
    LocalizedLabels.objectLabels["hr"] = "<objekt>";
    LocalizedLabels.objectLabels["hr-HR"] = "<objekt>";
    LocalizedLabels.objectLabels["hr-BA"] = "<objekt>";
    LocalizedLabels.objectLabels["cs"] = "<objekt>";
    LocalizedLabels.objectLabels["cs-CZ"] = "<objekt>";
    LocalizedLabels.objectLabels["da"] = "<objekt>";
    LocalizedLabels.objectLabels["da-DK"] = "<objekt>";
    // "nl" stores the same "<object>" text as the English keys.
    LocalizedLabels.objectLabels["nl"] = "<object>";
    LocalizedLabels.objectLabels["en"] = "<object>";
    LocalizedLabels.objectLabels["en-AU"] = "<object>";
    LocalizedLabels.objectLabels["en-BZ"] = "<object>";
    LocalizedLabels.objectLabels["en-CA"] = "<object>";
    LocalizedLabels.objectLabels["en-IN"] = "<object>";
    LocalizedLabels.objectLabels["en-IE"] = "<object>";
    LocalizedLabels.objectLabels["en-JM"] = "<object>";
    LocalizedLabels.objectLabels["en-MY"] = "<object>";
    LocalizedLabels.objectLabels["en-NZ"] = "<object>";
    LocalizedLabels.objectLabels["en-PH"] = "<object>";
    LocalizedLabels.objectLabels["en-SG"] = "<object>";
    LocalizedLabels.objectLabels["en-ZA"] = "<object>";
    LocalizedLabels.objectLabels["en-TT"] = "<object>";
    LocalizedLabels.objectLabels["en-GB"] = "<object>";
    LocalizedLabels.objectLabels["en-US"] = "<object>";
    LocalizedLabels.objectLabels["en-ZW"] = "<object>";
    LocalizedLabels.objectLabels["et"] = "<objekt>";
    LocalizedLabels.objectLabels["et-EE"] = "<objekt>";
    LocalizedLabels.objectLabels["fi"] = "<objekti>";
    LocalizedLabels.objectLabels["fi-FI"] = "<objekti>";
    LocalizedLabels.objectLabels["fr"] = "<objet>";
    LocalizedLabels.objectLabels["fr-BE"] = "<objet>";
    LocalizedLabels.objectLabels["fr-CA"] = "<objet>";
    LocalizedLabels.objectLabels["fr-FR"] = "<objet>";
    LocalizedLabels.objectLabels["fr-LU"] = "<objet>";
    LocalizedLabels.objectLabels["fr-MC"] = "<objet>";
    LocalizedLabels.objectLabels["fr-CH"] = "<objet>";
    LocalizedLabels.objectLabels["fy-NL"] = "<objet>";
    // "gl-ES" is stored empty.
    LocalizedLabels.objectLabels["gl-ES"] = string.Empty;
    LocalizedLabels.objectLabels["ka"] = "<ობიექტი>";
    LocalizedLabels.objectLabels["ka-GE"] = "<ობიექტი>";
    LocalizedLabels.objectLabels["de"] = "<objekt>";
    LocalizedLabels.objectLabels["de-AT"] = "<objekt>";
    LocalizedLabels.objectLabels["de-DE"] = "<objekt>";
    LocalizedLabels.objectLabels["de-LI"] = "<objekt>";
    LocalizedLabels.objectLabels["de-LU"] = "<objekt>";
    LocalizedLabels.objectLabels["de-CH"] = "<objekt>";
    LocalizedLabels.objectLabels["el"] = "<αντικείμενο>";
    LocalizedLabels.objectLabels["el-GR"] = "<αντικείμενο>";
    LocalizedLabels.objectLabels["he"] = "<לְהִתְנַגֵד>";
    LocalizedLabels.objectLabels["he-IL"] = "<לְהִתְנַגֵד>";
    LocalizedLabels.objectLabels["hi"] = "<वस्तु>";
    LocalizedLabels.objectLabels["hi-IN"] = "<वस्तु>";
    LocalizedLabels.objectLabels["hu"] = "<tárgy>";
    LocalizedLabels.objectLabels["hu-HU"] = "<tárgy>";
    LocalizedLabels.objectLabels["is"] = "<hlut>";
    LocalizedLabels.objectLabels["is-IS"] = "<hlut>";
    LocalizedLabels.objectLabels["id"] = "<obyek>";
    LocalizedLabels.objectLabels["id-ID"] = "<obyek>";
    // "ga-IE" holds Irish text here.
    LocalizedLabels.objectLabels["ga-IE"] = "<réad>";
    LocalizedLabels.objectLabels["it"] = "<oggetto>";
    LocalizedLabels.objectLabels["it-IT"] = "<oggetto>";
    LocalizedLabels.objectLabels["it-CH"] = "<oggetto>";
    LocalizedLabels.objectLabels["ja"] = "<客体>";
    LocalizedLabels.objectLabels["ja-JP"] = "<客体>";
    LocalizedLabels.objectLabels["ko"] = "<목적>";
    LocalizedLabels.objectLabels["ko-KR"] = "<목적>";
    LocalizedLabels.objectLabels["lv"] = "<objekts>";
    LocalizedLabels.objectLabels["lv-LV"] = "<objekts>";
    LocalizedLabels.objectLabels["lt"] = "<objektas>";
    LocalizedLabels.objectLabels["lt-LT"] = "<objektas>";
    LocalizedLabels.objectLabels["mk"] = "<објект>";
    LocalizedLabels.objectLabels["mk-MK"] = "<објект>";
    LocalizedLabels.objectLabels["ms"] = "<objek>";
    LocalizedLabels.objectLabels["ms-BN"] = "<objek>";
    LocalizedLabels.objectLabels["ms-MY"] = "<objek>";
    // "mt-MT" holds Maltese text in this table.
    LocalizedLabels.objectLabels["mt-MT"] = "<oġġett>";
    // Norwegian only as "no"; other Norwegian keys get "<object>".
    LocalizedLabels.objectLabels["no"] = "<gjenstand>";
    LocalizedLabels.objectLabels["fa"] = "<هدف>";
    LocalizedLabels.objectLabels["fa-IR"] = "<هدف>";
    LocalizedLabels.objectLabels["pl"] = "<obiekt>";
    LocalizedLabels.objectLabels["pl-PL"] = "<obiekt>";
    LocalizedLabels.objectLabels["pt"] = "<objeto>";
    LocalizedLabels.objectLabels["pt-BR"] = "<objeto>";
    LocalizedLabels.objectLabels["pt-PT"] = "<objeto>";
    LocalizedLabels.objectLabels["ro"] = "<obiect>";
    LocalizedLabels.objectLabels["ro-RO"] = "<obiect>";
    LocalizedLabels.objectLabels["ru"] = "<обьект>";
    LocalizedLabels.objectLabels["ru-RU"] = "<обьект>";
    LocalizedLabels.objectLabels["sr"] = "<објекат>";
    LocalizedLabels.objectLabels["sr-Cyrl-BA"] = "<објекат>";
    LocalizedLabels.objectLabels["sr-Cyrl-SP"] = "<објекат>";
    LocalizedLabels.objectLabels["sk"] = "<objekt>";
    LocalizedLabels.objectLabels["sk-SK"] = "<objekt>";
    LocalizedLabels.objectLabels["sl"] = "<objekt>";
    LocalizedLabels.objectLabels["sl-SI"] = "<objekt>";
    LocalizedLabels.objectLabels["es"] = "<objeto>";
    LocalizedLabels.objectLabels["es-AR"] = "<objeto>";
    LocalizedLabels.objectLabels["es-BO"] = "<objeto>";
    LocalizedLabels.objectLabels["es-CL"] = "<objeto>";
    LocalizedLabels.objectLabels["es-CO"] = "<objeto>";
    LocalizedLabels.objectLabels["es-CR"] = "<objeto>";
    LocalizedLabels.objectLabels["es-DO"] = "<objeto>";
    LocalizedLabels.objectLabels["es-EC"] = "<objeto>";
    LocalizedLabels.objectLabels["es-SV"] = "<objeto>";
    LocalizedLabels.objectLabels["es-GT"] = "<objeto>";
    LocalizedLabels.objectLabels["es-HN"] = "<objeto>";
    LocalizedLabels.objectLabels["es-MX"] = "<objeto>";
    LocalizedLabels.objectLabels["es-NI"] = "<objeto>";
    LocalizedLabels.objectLabels["es-PA"] = "<objeto>";
    LocalizedLabels.objectLabels["es-PY"] = "<objeto>";
    LocalizedLabels.objectLabels["es-PE"] = "<objeto>";
    LocalizedLabels.objectLabels["es-PR"] = "<objeto>";
    LocalizedLabels.objectLabels["es-ES"] = "<objeto>";
    LocalizedLabels.objectLabels["es-US"] = "<objeto>";
    LocalizedLabels.objectLabels["es-UY"] = "<objeto>";
    LocalizedLabels.objectLabels["es-VE"] = "<objeto>";
    // Swedish has the neutral key and two regions.
    LocalizedLabels.objectLabels["sv"] = "<objekt>";
    LocalizedLabels.objectLabels["sv-FI"] = "<objekt>";
    LocalizedLabels.objectLabels["sv-SE"] = "<objekt>";
    LocalizedLabels.objectLabels["th"] = "<วัตถุ>";
    LocalizedLabels.objectLabels["th-TH"] = "<วัตถุ>";
    LocalizedLabels.objectLabels["tr"] = "<obje>";
    LocalizedLabels.objectLabels["tr-TR"] = "<obje>";
    // "tk-TM" and "ug-CN" are stored empty, so GetObjectLabel returns "" for them.
    LocalizedLabels.objectLabels["tk-TM"] = string.Empty;
    LocalizedLabels.objectLabels["ug-CN"] = string.Empty;
    // The Ukrainian value contains an apostrophe, stored and returned unchanged.
    LocalizedLabels.objectLabels["uk"] = "<об'єкт>";
    LocalizedLabels.objectLabels["uk-UA"] = "<об'єкт>";
    LocalizedLabels.objectLabels["ur"] = "<چیز>";
    LocalizedLabels.objectLabels["ur-PK"] = "<چیز>";
    // "vi" and "vi-VN" are the last writes made by the static constructor. After this the four
    // tables are only read.
    LocalizedLabels.objectLabels["vi"] = "<vật>";
    LocalizedLabels.objectLabels["vi-VN"] = "<vật>";
  }
}
