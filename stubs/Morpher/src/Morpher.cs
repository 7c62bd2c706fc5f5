// Stands in for the commercial Russian declension library (Slepov.Russian.Morpher): declines the
// words of a phrase in the singular by their endings (nouns and adjectives of the common kinds;
// words of other endings stay as they are) and spells whole numbers out in the nominative and
// genitive cases (other cases are written as in the nominative), agreeing the unit word with the number.
namespace Slepov.Russian.Morpher
{
    public enum Падеж
    {
        Именительный,
        Родительный,
        Дательный,
        Винительный,
        Творительный,
        Предложный
    }

    public interface IСклоняемое
    {
        string Именительный { get; }
        string Родительный { get; }
        string Дательный { get; }
        string Винительный { get; }
        string Творительный { get; }
        string Предложный { get; }
        string ПредложныйБезПредлога { get; }
        string Где { get; }
    }

    public class Склонятель
    {
        private static readonly string[] Units = { "", "один", "два", "три", "четыре", "пять", "шесть", "семь", "восемь", "девять", "десять",
            "одиннадцать", "двенадцать", "тринадцать", "четырнадцать", "пятнадцать", "шестнадцать", "семнадцать", "восемнадцать", "девятнадцать" };
        private static readonly string[] UnitsGenitive = { "", "одного", "двух", "трёх", "четырёх", "пяти", "шести", "семи", "восьми", "девяти", "десяти",
            "одиннадцати", "двенадцати", "тринадцати", "четырнадцати", "пятнадцати", "шестнадцати", "семнадцати", "восемнадцати", "девятнадцати" };
        private static readonly string[] Tens = { "", "", "двадцать", "тридцать", "сорок", "пятьдесят", "шестьдесят", "семьдесят", "восемьдесят", "девяносто" };
        private static readonly string[] TensGenitive = { "", "", "двадцати", "тридцати", "сорока", "пятидесяти", "шестидесяти", "семидесяти", "восьмидесяти", "девяноста" };
        private static readonly string[] Hundreds = { "", "сто", "двести", "триста", "четыреста", "пятьсот", "шестьсот", "семьсот", "восемьсот", "девятьсот" };
        private static readonly string[] HundredsGenitive = { "", "ста", "двухсот", "трёхсот", "четырёхсот", "пятисот", "шестисот", "семисот", "восьмисот", "девятисот" };

        public Склонятель(string licenseKey)
        {
        }

        public IСклоняемое Проанализировать(string фраза)
        {
            return new Склоняемое(фраза ?? string.Empty);
        }

        /// <summary>
        /// The number in words in the case; the unit word (given in the nominative singular) is put in
        /// the form the number asks for.
        /// </summary>
        public string Пропись(int число, ref string единицаИзмерения, Падеж падеж)
        {
            var genitive = падеж == Падеж.Родительный;
            var feminine = IsFeminine(единицаИзмерения);
            var parts = new List<string>();
            var n = Math.Abs((long)число);
            var groups = new[] { (1_000_000_000L, "миллиард", false), (1_000_000L, "миллион", false), (1000L, "тысяча", true) };
            foreach (var (size, word, groupFeminine) in groups)
            {
                var count = n / size;
                n %= size;
                if (count == 0)
                    continue;
                parts.Add(Triad((int)count, groupFeminine, genitive));
                parts.Add(Agree(word, (int)count, genitive));
            }
            if (n > 0)
                parts.Add(Triad((int)n, feminine, genitive));
            if (число < 0)
                parts.Insert(0, "минус");
            if (!string.IsNullOrEmpty(единицаИзмерения))
                единицаИзмерения = Agree(единицаИзмерения, Math.Abs(число), genitive);
            return string.Join(" ", parts.Where(part => part.Length > 0));
        }

        private static string Triad(int n, bool feminine, bool genitive)
        {
            var words = new List<string> { (genitive ? HundredsGenitive : Hundreds)[n / 100] };
            var rest = n % 100;
            if (rest >= 20)
            {
                words.Add((genitive ? TensGenitive : Tens)[rest / 10]);
                rest %= 10;
            }
            if (rest > 0)
            {
                var word = (genitive ? UnitsGenitive : Units)[rest];
                if (feminine && !genitive && rest == 1) word = "одна";
                if (feminine && !genitive && rest == 2) word = "две";
                if (feminine && genitive && rest == 1) word = "одной";
                words.Add(word);
            }
            return string.Join(" ", words.Where(word => word.Length > 0));
        }

        /// <summary>
        /// The noun for the count: один рубль, два рубля, пять рублей (in the genitive: одного рубля, двух рублей).
        /// </summary>
        private static string Agree(string noun, int count, bool genitive)
        {
            var forms = new Склоняемое(noun);
            var last = count % 10;
            var lastTwo = count % 100;
            if (genitive)
                return last == 1 && lastTwo != 11 ? forms.Родительный : forms.РодительныйМножественное;
            if (last == 1 && lastTwo != 11)
                return noun;
            if (last >= 2 && last <= 4 && (lastTwo < 12 || lastTwo > 14))
                return forms.Родительный;
            return forms.РодительныйМножественное;
        }

        private static bool IsFeminine(string noun)
        {
            return !string.IsNullOrEmpty(noun) && (noun.EndsWith("а") || noun.EndsWith("я"));
        }
    }

    internal sealed class Склоняемое : IСклоняемое
    {
        private readonly string m_phrase;

        public Склоняемое(string phrase)
        {
            m_phrase = phrase;
        }

        public string Именительный => m_phrase;
        public string Родительный => Decline(1);
        public string Дательный => Decline(2);
        public string Винительный => Decline(3);
        public string Творительный => Decline(4);
        public string ПредложныйБезПредлога => Decline(5);
        public string Предложный => (StartsWithVowel(ПредложныйБезПредлога) ? "об " : "о ") + ПредложныйБезПредлога;
        public string Где => "в " + ПредложныйБезПредлога;

        public string РодительныйМножественное => GenitivePlural(m_phrase.Trim());

        private string Decline(int @case)
        {
            var words = m_phrase.Split(' ');
            return string.Join(" ", words.Select(word => DeclineWord(word, @case)));
        }

        private static bool StartsWithVowel(string s)
        {
            return s.Length > 0 && "аеиоуэыАЕИОУЭЫ".IndexOf(s[0]) >= 0;
        }

        /// <summary>
        /// The word in the case (1 genitive, 2 dative, 3 accusative, 4 instrumental, 5 prepositional), by its ending.
        /// </summary>
        private static string DeclineWord(string word, int @case)
        {
            if (word.Length < 2 || word.Any(char.IsDigit) || word.All(char.IsUpper))
                return word;
            var lower = word.ToLowerInvariant();
            // Here a capital first letter alone makes a word animate, so its accusative takes the
            // genitive form (Иван gives Ивана, while стол stays стол); the declension library this
            // stands in for takes animacy from its dictionary instead.
            var animate = char.IsUpper(word[0]);
            string[] endings;
            int cut;
            if (lower.EndsWith("ый") || lower.EndsWith("ой")) { cut = 2; endings = new[] { "ого", "ому", animate ? "ого" : word[^2..], "ым", "ом" }; }
            else if (lower.EndsWith("ий")) { cut = 2; endings = new[] { Hard(lower, 2) ? "ого" : "его", Hard(lower, 2) ? "ому" : "ему", animate ? (Hard(lower, 2) ? "ого" : "его") : "ий", Hard(lower, 2) ? "им" : "им", Hard(lower, 2) ? "ом" : "ем" }; }
            else if (lower.EndsWith("ая")) { cut = 2; endings = new[] { "ой", "ой", "ую", "ой", "ой" }; }
            else if (lower.EndsWith("яя")) { cut = 2; endings = new[] { "ей", "ей", "юю", "ей", "ей" }; }
            else if (lower.EndsWith("ое")) { cut = 2; endings = new[] { "ого", "ому", "ое", "ым", "ом" }; }
            else if (lower.EndsWith("ия")) { cut = 1; endings = new[] { "и", "и", "ю", "ей", "и" }; }
            else if (lower.EndsWith("а")) { cut = 1; endings = new[] { Sibilant(lower, 1) ? "и" : "ы", "е", "у", "ой", "е" }; }
            else if (lower.EndsWith("я")) { cut = 1; endings = new[] { "и", "е", "ю", "ей", "е" }; }
            else if (lower.EndsWith("ь")) { cut = 1; endings = new[] { "я", "ю", animate ? "я" : "ь", "ем", "е" }; }
            else if (lower.EndsWith("й")) { cut = 1; endings = new[] { "я", "ю", animate ? "я" : "й", "ем", "е" }; }
            else if ("бвгджзклмнпрстфхцчшщ".IndexOf(lower[^1]) >= 0) { cut = 0; endings = new[] { "а", "у", animate ? "а" : "", "жчшщц".IndexOf(lower[^1]) >= 0 ? "ем" : "ом", "е" }; }
            else return word;
            var stem = word.Substring(0, word.Length - cut);
            var ending = endings[@case - 1];
            return @case == 3 && ending == word[^Math.Max(cut, 0)..] && cut > 0 ? word : stem + ending;
        }

        private static bool Hard(string word, int cut)
        {
            return word.Length > cut && "гкх".IndexOf(word[word.Length - cut - 1]) >= 0;
        }

        private static bool Sibilant(string word, int cut)
        {
            return word.Length > cut && "гкхжчшщ".IndexOf(word[word.Length - cut - 1]) >= 0;
        }

        private static string GenitivePlural(string word)
        {
            var lower = word.ToLowerInvariant();
            if (lower.EndsWith("ь")) return word[..^1] + "ей";
            if (lower.EndsWith("й")) return word[..^1] + "ев";
            if (lower.EndsWith("ия")) return word[..^1] + "й";
            if (lower.EndsWith("йка")) return word[..^3] + "ек";
            if (lower.EndsWith("ка") && word.Length > 3 && "аеиоуыэюя".IndexOf(lower[^3]) < 0) return word[..^2] + "ок";
            if (lower.EndsWith("а") || lower.EndsWith("о")) return word[..^1];
            if (lower.EndsWith("я")) return word[..^1] + "ь";
            if (lower.Length > 0 && "жчшщ".IndexOf(lower[^1]) >= 0) return word + "ей";
            if (lower.Length > 0 && "бвгдзклмнпрстфхц".IndexOf(lower[^1]) >= 0) return word + "ов";
            return word;
        }
    }
}
