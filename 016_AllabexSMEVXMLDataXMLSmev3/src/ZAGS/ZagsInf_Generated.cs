/*
 * Defines the abstract bases and interfaces for a request and response data model, all nested in
 * the partial class ZagsInf. Request bases keep lists of query entries, and response bases expose
 * their entry lists and enum codes in forms that do not depend on the generic type. Text fields
 * that must tell blank input apart from real input are backed by EmptyValueString holders. Each
 * holder keeps the raw text and returns a per-field placeholder of a generic type when that text
 * is blank. Calendar and document-style dates share one object slot, which is read through typed
 * views. Every property here carries XmlIgnore, so these bases add no XML members of their own.
 */
using System.Linq;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ZAGS
{
    public partial class ZagsInf
    {
        public ZagsInf()
        {
        }

        /// <summary>
        /// Запрос для получения информации
        /// </summary>
        [System.Serializable]
        public abstract class ZagsInfRequest<TСведЗапрос> : Allabex.SMEV.XML.XML.Xml, Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IZagsInfRequest<TСведЗапрос>
            where TСведЗапрос : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведЗапросБазовый
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведОсн СведОсн
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual System.Collections.Generic.List<TСведЗапрос> СведЗапрос
            {
                // The constructor creates no list, so СведЗапрос stays null until a caller assigns
                // one; callers must set it before adding entries.
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual System.String ИдЗапрос
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual string КолДок
            {
                get; set;
            }
            /// <summary>
            /// Only derived classes can create instances, because the constructor is protected and
            /// the class is abstract; it sets nothing, so СведОсн, ИдЗапрос and КолДок all start
            /// out null.
            /// </summary>
            protected ZagsInfRequest()
            {
            }
        }

        /// <summary>
        /// Сведения о записи акта гражданского состояния
        /// </summary>
        public abstract class СведЗапросИнф<TПрРегионРегАГС> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.СведЗапросБазовый, Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведЗапросИнф
        {
            /// <summary>
            /// Значение
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            protected readonly Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IEmptyValueString РегионРегАГСЗнач;

            /// <summary>
            /// The argument becomes the placeholder that РегионРегАГСЗнач.Value returns while the
            /// region text is blank; it is stored once here and cannot be replaced later, because
            /// the field is readonly.
            /// </summary>
            protected СведЗапросИнф(TПрРегионРегАГС прРегионРегАГС)
            {
                // A separate holder is created for each instance, so region text set on one entry
                // never leaks into another.
                РегионРегАГСЗнач = new Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.EmptyValueString<TПрРегионРегАГС>(прРегионРегАГС);
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string РегионРегАГСТекст
            {
                // This passes the raw text straight through and never returns the placeholder;
                // whitespace-only text is read back unchanged, although the holder treats it as
                // empty.
                get => РегионРегАГСЗнач.ValueOriginal;
                set => РегионРегАГСЗнач.ValueOriginal = value;
            }
        }

        /// <summary>
        /// Сведения о записи АГС (базовый)
        /// </summary>
        public abstract class СведЗапросБазовый : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведЗапросБазовый
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведАГС СведАГС
            {
                // Typed as the interface, so any implementation of IСведАГС fits here; it is null
                // until assigned, because the constructor sets nothing.
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведФЛ СведФЛ
            {
                // Also typed as an interface and null until assigned; the birth-date holder inside
                // an IСведФЛ is created by that object's own constructor, not here.
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual System.String ИдДок
            {
                get; set;
            }
            /// <summary>
            /// The protected, empty constructor leaves СведАГС, СведФЛ and ИдДок null, so derived
            /// classes or callers must fill them.
            /// </summary>
            protected СведЗапросБазовый()
            {
            }
        }

        /// <summary>
        /// A record date is stored once in ДатаЗаписЗнач and read through two typed views:
        /// ДатаЗапис for a calendar DateTime, and ДатаЗаписДок for a TДатаДокТип. Writing through
        /// either view replaces what the other one would have returned.
        /// </summary>
        public abstract class СведАГСИнф<TДатаДокТип> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.СведАГСБазовый, Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведАГСИнф
            where TДатаДокТип : class, Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаДокТип
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual object ДатаЗаписЗнач
            {
                // This slot holds a boxed DateTime, a TДатаДокТип, or null. The shown setters
                // write only those kinds of value, but the property is public, so any object can
                // be placed here directly.
                get; set;
            }
            /// <summary>
            /// Устаревшее
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public System.Nullable<System.DateTime> ДатаЗапис
            {
                get
                {
                    // The pattern match succeeds only for a boxed DateTime. For example, after
                    // ДатаЗапис = 2001-02-03 this returns that date, while after ДатаЗаписДок is
                    // set to a document date it returns null.
                    return (ДатаЗаписЗнач is System.DateTime d) ? (System.Nullable<System.DateTime>)d : null;
                }
                set
                {
                    // A null Nullable boxes to null, so assigning null clears the slot, along with
                    // any document date held there.
                    ДатаЗаписЗнач = value;
                }
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public TДатаДокТип ДатаЗаписДок
            {
                // The "as" cast gives null when the slot holds a DateTime or is empty, so the "??
                // default" adds nothing beyond null for this reference-type parameter.
                get => ДатаЗаписЗнач as TДатаДокТип ?? default(TДатаДокТип);
                set => ДатаЗаписЗнач = value;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаДокТип Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведАГСИнф.ДатаЗаписДок
            {
                // The interface view forwards to the typed property; a plain upcast, which cannot
                // fail.
                get => (Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаДокТип)ДатаЗаписДок;
                // The cast throws InvalidCastException when the value is an IДатаДокТип of a
                // different class than TДатаДокТип; null passes through and clears the slot.
                set => ДатаЗаписДок = (TДатаДокТип)value;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IОрганЗАГСТип ОрганЗАГС
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual System.String НомерЗапис
            {
                get; set;
            }
            protected СведАГСИнф()
            {
            }
        }

        /// <summary>
        /// Adds no members of its own; it only ties IСведАГС to a common abstract base that derived
        /// record types extend.
        /// </summary>
        public abstract class СведАГСБазовый : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведАГС
        {
            protected СведАГСБазовый()
            {
            }
        }

        /// <summary>
        /// Дата
        /// </summary>
        public abstract class ДатаДокТипБазовый<TПрДень, TПрМесяц> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаДокТип
        {
            /// <summary>
            /// Значение
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            protected readonly Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IEmptyValueString ДеньЗнач;
            /// <summary>
            /// Значение
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            protected readonly Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IEmptyValueString МесяцЗнач;

            /// <summary>
            /// Each instance gets its own day and month holders; the two arguments are the
            /// placeholders returned by ДеньЗнач.Value and МесяцЗнач.Value while the matching text
            /// is blank.
            /// </summary>
            protected ДатаДокТипБазовый(TПрДень прДень, TПрМесяц прМесяц)
            {
                ДеньЗнач = new Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.EmptyValueString<TПрДень>(прДень);
                МесяцЗнач = new Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.EmptyValueString<TПрМесяц>(прМесяц);
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string ДеньТекст
            {
                // Reads and writes the raw day text; the placeholder appears only through
                // ДеньЗнач.Value, never here.
                get => ДеньЗнач.ValueOriginal;
                set => ДеньЗнач.ValueOriginal = value;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string МесяцТекст
            {
                get => МесяцЗнач.ValueOriginal;
                set => МесяцЗнач.ValueOriginal = value;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual System.String Год
            {
                // Unlike day and month, the year is a plain string with no empty-value holder, so
                // a blank year has no placeholder and shows as empty text.
                get; set;
            }
            public override string ToString()
            {
                // Month and day go through Value, so blank text shows as the placeholder. For
                // example, Год "1990", МесяцТекст "  " and ДеньТекст "05" give "Год: 1990, Месяц:
                // <month placeholder>, День: 05".
                return $"Год: {Год}, Месяц: {МесяцЗнач.Value}, День: {ДеньЗнач.Value}";
            }
        }

        /// <summary>
        /// Орган ЗАГС
        /// </summary>
        public abstract class ОрганЗАГСТипБазовый : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IОрганЗАГСТип
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual System.String НаимЗАГС
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual System.String КодЗАГС
            {
                get; set;
            }
            public override string ToString()
            {
                // String concatenation turns null into empty text, so an object with nothing set
                // gives "КодЗАГС: , НаимЗАГС: " and does not throw.
                return "КодЗАГС: " + КодЗАГС + ", НаимЗАГС: " + НаимЗАГС;
            }
            protected ОрганЗАГСТипБазовый()
            {
            }
        }

        /// <summary>
        /// Adds an abstract СНИЛС to the person base and passes the birth-date placeholder on to
        /// it; the type parameters keep the same constraint, so the base's date type rules still
        /// hold.
        /// </summary>
        public abstract class СведФЛИнф<TДатаДокТип, TПрДатаРожд> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.СведФЛБазовый<TДатаДокТип, TПрДатаРожд>, Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведФЛИнф
            where TДатаДокТип : class, Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаДокТип
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public abstract string СНИЛС
            {
                get; set;
            }

            /// <summary>
            /// Forwards the placeholder unchanged; the base constructor builds the birth-date
            /// holder from it.
            /// </summary>
            protected СведФЛИнф(TПрДатаРожд прДатаРожд) : base(прДатаРожд)
            {
            }
        }

        /// <summary>
        /// Сведения о физическом лице (базовый)
        /// </summary>
        public abstract class СведФЛБазовый<TДатаДокТип, TПрДатаРожд> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведФЛ
            where TДатаДокТип : class, Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаДокТип
        {
            protected СведФЛБазовый(TПрДатаРожд прДатаРожд)
            {
                // The holder is created once per person object and is the only place where the
                // birth date lives; callers change the date through the holder's members, never by
                // replacing it.
                ДатаРождЗнач = new Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.ДатаРождЗнач<TДатаДокТип, TПрДатаРожд>(прДатаРожд);
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IФИОПрТип ФИО
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаРождЗнач ДатаРождЗнач
            {
                // Get-only with no setter, so the holder reference set in the constructor is fixed
                // for the object's lifetime and is never null.
                get;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IУдЛичнФЛТип УдЛичнФЛ
            {
                get; set;
            }
        }

        /// <summary>
        /// Holds a birth date that is either a calendar DateTime or a TДатаДокТип, both in one
        /// private slot. While the slot is empty, Value reports the placeholder supplied at
        /// construction.
        /// </summary>
        public class ДатаРождЗнач<TДатаДокТип, TПрДатаРожд> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаРождЗнач
            where TДатаДокТип : class, Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаДокТип
        {
            /// <summary>
            /// The placeholder, kept apart from _value so it is returned only while no real date is
            /// stored and is never mistaken for one.
            /// </summary>
            private readonly TПрДатаРожд _прДатаРожд;
            /// <summary>
            /// Holds a boxed DateTime, a TДатаДокТип, or null; every setter in this class writes
            /// only those kinds of value.
            /// </summary>
            private object _value;

            public ДатаРождЗнач(TПрДатаРожд прДатаРожд)
            {
                _прДатаРожд = прДатаРожд;
            }
            public object Value
            {
                // When no date is set, this returns the placeholder, so Value is not null unless
                // the placeholder itself is null.
                get => _value ?? _прДатаРожд;
                set
                {
                    // Only a DateTime or a TДатаДокТип is kept; anything else, including null and
                    // the placeholder object itself, clears the slot. For example, assigning the
                    // string "2000-01-01" stores null, so the next read returns the placeholder.
                    _value = value switch
                    {
                        System.DateTime d => d,
                        TДатаДокТип ddt => ddt,
                        _ => default(object)
                    };
                }
            }
            /// <summary>
            /// Устаревшее
            /// </summary>
            public System.Nullable<System.DateTime> ДатаРождКаленд
            {
                get
                {
                    // Returns a date only when the slot holds a DateTime; a document-style date or
                    // an empty slot gives null, and this view never returns the placeholder.
                    return (_value is System.DateTime d) ? (System.Nullable<System.DateTime>)d : null;
                }
                set
                {
                    // Null clears the slot; any other value is stored as a boxed DateTime,
                    // replacing a document date if one was present.
                    _value = value == null ? null : value.Value;
                }
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            public TДатаДокТип ДатаРождДок
            {
                // The "as" cast yields null when the slot holds a DateTime or nothing at all.
                get => _value as TДатаДокТип ?? default(TДатаДокТип);
                // Stores the reference as given; null clears the slot, including a calendar date
                // set earlier.
                set => _value = value;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаДокТип Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаРождЗнач.ДатаРождДок
            {
                get => (Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаДокТип)ДатаРождДок;
                // Throws InvalidCastException if the value is an IДатаДокТип of another class;
                // null is passed through and clears the slot.
                set => ДатаРождДок = (TДатаДокТип)value;
            }
            public override string ToString()
            {
                // Uses Value, so an object with no date set prints the placeholder and not an
                // empty value.
                return $"Value: {Value}";
            }
        }

        /// <summary>
        /// Удостоверение личности физического лица
        /// </summary>
        public abstract class УдЛичнФЛТипБазовый : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IУдЛичнФЛТип
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual string КодВидДок
            {
                // No null or format check is made on the stored text; validation, if any, belongs
                // to derived members or callers.
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public bool КодВидДокSpecified
            {
                // True only for text with at least one non-whitespace character, so null, "" and "
                // " all give false. The name follows the XmlSerializer pattern of a companion
                // ...Specified flag.
                get => !string.IsNullOrWhiteSpace(КодВидДок);
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual System.String СерДок
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public bool СерДокSpecified
            {
                get => !string.IsNullOrWhiteSpace(СерДок);
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual System.String НомДок
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public bool НомДокSpecified
            {
                get => !string.IsNullOrWhiteSpace(НомДок);
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual string ДатаДок
            {
                // The document date is kept as text; ДатаДок2 below is a typed view over this same
                // string, and the two never hold separate values.
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public bool ДатаДокSpecified
            {
                get => !string.IsNullOrWhiteSpace(ДатаДок);
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public System.Nullable<System.DateTime> ДатаДок2
            {
                get
                {
                    // Blank text gives null. Any other text must match yyyy-MM-dd exactly, or
                    // ParseExact throws FormatException; for example, "2020-03-05" parses, while
                    // "05.03.2020" and "2020-3-5" throw. The invariant culture is used.
                    return !string.IsNullOrWhiteSpace(ДатаДок) ? (System.Nullable<System.DateTime>)System.DateTime.ParseExact(ДатаДок, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) : default(System.Nullable<System.DateTime>);
                }
                set
                {
                    // The date is written as yyyy-MM-dd with the invariant culture, so 5 March
                    // 2020 becomes "2020-03-05" and the time part is dropped. Null stores null,
                    // which makes ДатаДокSpecified false.
                    ДатаДок = value.HasValue ? value.GetValueOrDefault().ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) : null;
                }
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual string ВыдДок
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public bool ВыдДокSpecified
            {
                get => !string.IsNullOrWhiteSpace(ВыдДок);
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual string КодВыдДок
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public bool КодВыдДокSpecified
            {
                // Same rule as the other flags: the code counts as given only when it holds
                // non-whitespace text.
                get => !string.IsNullOrWhiteSpace(КодВыдДок);
            }
            /// <summary>
            /// The constructor sets nothing, so every text field starts null and every ...Specified
            /// flag starts false.
            /// </summary>
            protected УдЛичнФЛТипБазовый()
            {
            }
        }

        /// <summary>
        /// ФИО
        /// </summary>
        public abstract class ФИОПрТипБазовый<TПрФамилия, TПрИмя, TПрОтчество> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IФИОПрТип
        {
            /// <summary>
            /// Значение
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            protected readonly Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IEmptyValueString ФамилияЗнач;
            /// <summary>
            /// Значение
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            protected readonly Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IEmptyValueString ИмяЗнач;
            /// <summary>
            /// Значение
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            protected readonly Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IEmptyValueString ОтчествоЗнач;

            /// <summary>
            /// Each name part gets its own holder, whose placeholder is the matching argument; the
            /// three placeholders can be of three different types.
            /// </summary>
            protected ФИОПрТипБазовый(TПрФамилия прФамилия, TПрИмя прИмя, TПрОтчество прОтчество)
            {
                ФамилияЗнач = new Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.EmptyValueString<TПрФамилия>(прФамилия);
                ИмяЗнач = new Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.EmptyValueString<TПрИмя>(прИмя);
                ОтчествоЗнач = new Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.EmptyValueString<TПрОтчество>(прОтчество);
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string ФамилияТекст
            {
                // Raw text in and out; whitespace-only input is stored as given, and only Value on
                // the holder swaps it for the placeholder.
                get => ФамилияЗнач.ValueOriginal;
                set => ФамилияЗнач.ValueOriginal = value;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string ИмяТекст
            {
                get => ИмяЗнач.ValueOriginal;
                set => ИмяЗнач.ValueOriginal = value;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string ОтчествоТекст
            {
                get => ОтчествоЗнач.ValueOriginal;
                set => ОтчествоЗнач.ValueOriginal = value;
            }
            public override string ToString()
            {
                // Each part goes through Value, so a blank surname, first name or patronymic
                // prints as its placeholder; for example, a blank ОтчествоТекст shows the third
                // constructor argument.
                return $"Фамилия: {ФамилияЗнач.Value}, Имя: {ИмяЗнач.Value}, Отчество: {ОтчествоЗнач.Value}";
            }
        }

        /// <summary>
        /// Сведения об основании
        /// </summary>
        [System.Serializable]
        public abstract class СведОснБазовый<TПрСведДокОсн> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведОсн
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            protected readonly Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IEmptyValueString СведДокОснЗнач;
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public abstract string КодНормОсн
            {
                // Abstract, so each derived class decides how the code is stored;
                // КодНормОснSpecified below reads it through this property.
                get; set;
            }

            protected СведОснБазовый(TПрСведДокОсн прСведДокОсн)
            {
                // The holder is built once and is readonly, so the placeholder for blank text is
                // fixed for the object's lifetime.
                СведДокОснЗнач = new Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.EmptyValueString<TПрСведДокОсн>(прСведДокОсн);
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public string СведДокОснТекст
            {
                get => СведДокОснЗнач.ValueOriginal;
                set => СведДокОснЗнач.ValueOriginal = value;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public bool КодНормОснSpecified
            {
                // Calls the abstract getter, so the flag follows whatever storage the derived
                // class uses; null or whitespace gives false.
                get => !string.IsNullOrWhiteSpace(КодНормОсн);
            }
        }

        /// <summary>
        /// Fixes the stored type to string and treats text as empty when it is null, empty or
        /// whitespace only.
        /// </summary>
        public class EmptyValueString<TEmptyValue> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.EmptyValueBase<string, TEmptyValue>, Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IEmptyValueString
        {
            public EmptyValueString(TEmptyValue emptyValue) : base(emptyValue)
            {
            }
            protected override bool IsEmptyValue(string value)
            {
                // For example, "   " and null both count as empty, while " a " does not;
                // surrounding spaces are neither trimmed nor changed.
                return string.IsNullOrWhiteSpace(value);
            }
        }

        /// <summary>
        /// Pairs a stored value with a placeholder that stands in for it while it is empty. The
        /// derived class decides what counts as empty by overriding IsEmptyValue.
        /// </summary>
        public abstract class EmptyValueBase<TValue, TEmptyValue> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IEmptyValue<TValue>
        {
            /// <summary>
            /// Set once in the constructor; Value returns it while ValueOriginal is empty, and a
            /// Value assignment equal to it clears the stored value.
            /// </summary>
            public readonly TEmptyValue EmptyValue;

            protected EmptyValueBase(TEmptyValue emptyValue)
            {
                EmptyValue = emptyValue;
            }

            /// <summary>
            /// The only extension point; both IsEmpty and Value call it on every access, so the
            /// result is never cached.
            /// </summary>
            protected abstract bool IsEmptyValue(TValue value);

            /// <summary>
            /// Computed on each read from the current ValueOriginal, so it changes at once when the
            /// raw value is set.
            /// </summary>
            public bool IsEmpty => IsEmptyValue(ValueOriginal);
            public TValue ValueOriginal { get; set; }
            public object Value
            {
                // For example, with placeholder P, ValueOriginal "" gives P, and ValueOriginal "x"
                // gives "x".
                get => IsEmptyValue(ValueOriginal) ? (object)EmptyValue : ValueOriginal;
                set
                {
                    // A value of the stored type is kept unless it counts as empty, in which case
                    // default is stored, null for strings. A value of any other type leaves
                    // ValueOriginal unchanged at this step.
                    switch (value)
                    {
                        case TValue v:
                            ValueOriginal = IsEmptyValue(v) ? default : v;
                            break;
                    }

                    // This runs after the first switch, not instead of it. When TValue and
                    // TEmptyValue are the same type and the value equals EmptyValue, the value
                    // stored a moment ago is cleared again.
                    switch (value)
                    {
                        case TEmptyValue v:
                            // Static object.Equals is used, so two nulls match, and so do values
                            // whose Equals override reports equality.
                            if (Equals(v, EmptyValue)) ValueOriginal = default;
                            break;
                    }
                }
            }
            public override string ToString()
            {
                // For example, with placeholder P and blank text, this gives "Value: P, IsEmpty:
                // True".
                return $"Value: {Value}, IsEmpty: {IsEmpty}";
            }
        }

        /// <summary>
        /// TРезОбраб must be a value type implementing IConvertible; enums meet this, and
        /// РезОбрабЧисл below assumes one.
        /// </summary>
        public abstract class СведОтветАГСБазовый<TРезОбраб> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведОтветАГС
            where TРезОбраб : struct, System.IConvertible
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public abstract string ИдДок
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public abstract TРезОбраб РезОбраб
            {
                // Abstract, so derived classes pick the storage; РезОбрабЧисл reads and writes
                // through this property.
                get; set;
            }

            /// <summary>
            /// Вспомогательное свойство для обеспечения обратной совместимости
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public int РезОбрабЧисл
            {
                // The text returned for the current РезОбраб is parsed with int.Parse, which
                // throws FormatException for non-integer text and ArgumentNullException for null.
                get => int.Parse(Allabex.SMEV.XML.Extensions.EnumExtensions.GetXmlEnumValueByEnumValue<TРезОбраб>(РезОбраб));
                // The int is turned into its decimal string, for example 3 into "3", and that
                // string is looked up to pick the enum value.
                set => РезОбраб = Allabex.SMEV.XML.Extensions.EnumExtensions.GetEnumValueByXmlEnumValue<TРезОбраб>(value.ToString());
            }
            protected СведОтветАГСБазовый()
            {
            }
        }

        /// <summary>
        /// Ответ на запрос
        /// </summary>
        public abstract class ZagsInfResponse<TСведОтветАГС, TТипАГСЗапрос> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.ZagsInfResponse<TСведОтветАГС>
            where TСведОтветАГС : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведОтветАГС
            where TТипАГСЗапрос : struct, System.IConvertible
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public abstract TТипАГСЗапрос ТипАГСЗапрос
            {
                // Abstract, so derived classes hold the value; the numeric view below reads
                // through it.
                get; set;
            }

            /// <summary>
            /// Вспомогательное свойство для обеспечения обратной совместимости
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public override int? ТипАГСЗапросЧисл
            {
                // Parsed with int.Parse, so the text found for the current ТипАГСЗапрос must be an
                // integer, or this getter throws. This override has no setter, matching the
                // get-only base property.
                get => int.Parse(Allabex.SMEV.XML.Extensions.EnumExtensions.GetXmlEnumValueByEnumValue<TТипАГСЗапрос>(ТипАГСЗапрос));
            }
            protected ZagsInfResponse()
            {
            }
        }

        /// <summary>
        /// Ответ на запрос (базовый)
        /// </summary>
        public abstract class ZagsInfResponse<TСведОтветАГС> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IZagsInfResponse
            where TСведОтветАГС : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведОтветАГС
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public abstract System.Collections.Generic.List<TСведОтветАГС> СведОтветАГС
            {
                // Abstract, so derived classes own the list and may leave it null;
                // СведОтветАГССписок copes with that.
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public abstract string ИдЗапрос
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public abstract System.DateTime ДатаСвед
            {
                get; set;
            }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public abstract string КолДок
            {
                get; set;
            }

            /// <summary>
            /// Вспомогательное свойство для удобной/совместимой обработки
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public System.Collections.Generic.List<Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведОтветАГС> СведОтветАГССписок
            {
                // Null when the typed list is null; otherwise a new list is built on every read,
                // so adding to or removing from the result leaves the underlying СведОтветАГС
                // unchanged.
                get => СведОтветАГС?.Cast<Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведОтветАГС>().ToList();
            }
            /// <summary>
            /// A get-only auto-property with no initializer, which the protected constructor also
            /// leaves unset, so it returns null unless a derived class overrides it.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public virtual int? ТипАГСЗапросЧисл { get; }

            protected ZagsInfResponse()
            {
            }
        }

        /// <summary>
        /// The untyped view of a holder, for code that does not know the stored type; Value may
        /// return either the stored value or the placeholder.
        /// </summary>
        public interface IEmptyValue
        {
            bool IsEmpty { get; }
            object Value { get; set; }
        }

        public interface IEmptyValue<TValue> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IEmptyValue
        {
            /// <summary>
            /// The raw stored value, read and written without any placeholder swap.
            /// </summary>
            TValue ValueOriginal { get; set; }
        }

        /// <summary>
        /// The non-generic request view, so code can reach the shared fields without knowing the
        /// entry type.
        /// </summary>
        public interface IZagsInfRequest : Allabex.SMEV.XML.XML.IXml
        {
            Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведОсн СведОсн { get; set; }
            System.String ИдЗапрос { get; set; }
            string КолДок { get; set; }
        }

        /// <summary>
        /// Запрос для получения информации
        /// </summary>
        public interface IZagsInfRequest<TСведЗапрос> : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IZagsInfRequest, Allabex.SMEV.XML.XML.IXml
            where TСведЗапрос : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведЗапросБазовый
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            System.Collections.Generic.List<TСведЗапрос> СведЗапрос { get; set; }
        }

        /// <summary>
        /// Ответ на запрос (базовый)
        /// </summary>
        public interface IZagsInfResponse
        {
            /// <summary>
            /// Вспомогательное свойство для удобной/совместимой обработки
            /// </summary>
            System.Collections.Generic.List<Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведОтветАГС> СведОтветАГССписок { get; }
            /// <summary>
            /// Matches the abstract members of the response base, so every derived response fits
            /// this interface.
            /// </summary>
            System.String ИдЗапрос { get; set; }
            System.DateTime ДатаСвед { get; set; }
            System.String КолДок { get; set; }
            /// <summary>
            /// Nullable, because only the two-parameter response base reports a number here; the
            /// one-parameter base gives null.
            /// </summary>
            int? ТипАГСЗапросЧисл { get; }
        }

        /// <summary>
        /// Дата
        /// </summary>
        public interface IДатаДокТип
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            string ДеньТекст { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            string МесяцТекст { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            string Год { get; set; }
        }

        /// <summary>
        /// Interface view of the birth-date holder; ДатаРождКаленд and ДатаРождДок read and write
        /// the same stored value.
        /// </summary>
        public interface IДатаРождЗнач
        {
            /// <summary>
            /// Reads return the placeholder while no date is set; writes accept only a DateTime or
            /// a document date and clear the slot otherwise.
            /// </summary>
            object Value { get; set; }
            /// <summary>
            /// Устаревшее
            /// </summary>
            System.Nullable<System.DateTime> ДатаРождКаленд { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаДокТип ДатаРождДок { get; set; }
        }

        /// <summary>
        /// Орган ЗАГС
        /// </summary>
        public interface IОрганЗАГСТип
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            System.String НаимЗАГС { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            System.String КодЗАГС { get; set; }
        }

        /// <summary>
        /// Сведения о записи АГС
        /// </summary>
        public interface IСведАГСИнф : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведАГС
        {
            /// <summary>
            /// The shared slot behind both ДатаЗапис and ДатаЗаписДок; writing here directly
            /// bypasses their typing.
            /// </summary>
            object ДатаЗаписЗнач { get; set; }
            /// <summary>
            /// Устаревшее
            /// </summary>
            System.Nullable<System.DateTime> ДатаЗапис { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаДокТип ДатаЗаписДок { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IОрганЗАГСТип ОрганЗАГС { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            System.String НомерЗапис { get; set; }
        }

        /// <summary>
        /// Сведения о записи акта гражданского состояния
        /// </summary>
        public interface IСведЗапросБазовый
        {
            /// <summary>
            /// Сведения о записи АГС
            /// </summary>
            Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведАГС СведАГС { get; set; }
            /// <summary>
            /// Сведения о физическом лице
            /// </summary>
            Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведФЛ СведФЛ { get; set; }
            /// <summary>
            /// Идентификатор записи (ИД ЕГР ЗАГС)
            /// </summary>
            System.String ИдДок { get; set; }
        }

        /// <summary>
        /// Сведения о записи акта гражданского состояния
        /// </summary>
        public interface IСведЗапросИнф : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведЗапросБазовый
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            System.String РегионРегАГСТекст { get; set; }
        }

        /// <summary>
        /// Сведения об основании
        /// </summary>
        public interface IСведОсн
        {
            /// <summary>
            /// Backed by the empty-value holder in СведОснБазовый, so the text returned here is
            /// raw, never the placeholder.
            /// </summary>
            System.String СведДокОснТекст { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            string КодНормОсн { get; set; }
        }

        /// <summary>
        /// Ответ на запрос
        /// </summary>
        public interface IСведОтветАГС
        {
            /// <summary>
            /// Вспомогательное свойство для удобной/совместимой обработки
            /// </summary>
            System.String ИдДок { get; set; }
            /// <summary>
            /// Вспомогательное свойство для удобной/совместимой обработки
            /// </summary>
            int РезОбрабЧисл { get; set; }
        }

        /// <summary>
        /// Сведения о физическом лице
        /// </summary>
        public interface IСведФЛ
        {
            /// <summary>
            /// Name parts are exposed as raw text through IФИОПрТип; placeholders are reached only
            /// through the implementing class.
            /// </summary>
            Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IФИОПрТип ФИО { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IДатаРождЗнач ДатаРождЗнач { get; }
            /// <summary>
            /// Null until assigned in the shown bases; the ...Specified flags live on the
            /// implementation, not on this interface.
            /// </summary>
            Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IУдЛичнФЛТип УдЛичнФЛ { get; set; }
        }

        /// <summary>
        /// Сведения о физическом лице
        /// </summary>
        public interface IСведФЛИнф : Allabex.SMEV.XML.Data.XML.Smev3.ZAGS.ZagsInf.IСведФЛ
        {
            /// <summary>
            /// Added only by the ...Инф variant; the base person interface has no such member.
            /// </summary>
            System.String СНИЛС { get; set; }
        }

        /// <summary>
        /// Удостоверение личности физического лица
        /// </summary>
        public interface IУдЛичнФЛТип
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            System.String КодВидДок { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            System.String СерДок { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            System.String НомДок { get; set; }
            /// <summary>
            /// Exposes only the typed date; an implementation may store it as text, as
            /// УдЛичнФЛТипБазовый does, so reading it can throw on malformed text.
            /// </summary>
            System.Nullable<System.DateTime> ДатаДок2 { get; set; }
            System.String ВыдДок { get; set; }
            System.String КодВыдДок { get; set; }
        }

        /// <summary>
        /// ФИО
        /// </summary>
        public interface IФИОПрТип
        {
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            System.String ФамилияТекст { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            System.String ИмяТекст { get; set; }
            /// <summary>
            /// Вспомогательное свойство для сериализации/десериализации
            /// </summary>
            System.String ОтчествоТекст { get; set; }
        }
    }
}
