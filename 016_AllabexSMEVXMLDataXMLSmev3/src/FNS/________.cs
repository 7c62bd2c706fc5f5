/*
 * Declares two response contracts and two enums; IEgripEgrul406Response holds a list of untyped
 * Items rather than one Item.
 */
namespace Allabex.SMEV.XML.Data.XML.Smev3.FNS;

public interface ISvEgripEgrulResponse
{
    string ИдЗапрос { get; set; }
}

public enum ЗапросЮЛТипЗначения
{
    ИННЮЛ,

    ОГРН,
}

public interface IEgripEgrul406Response
{
    System.Collections.Generic.List<object> Items { get; set; }
    string ИдДок { get; set; }
}

public enum ЗапросИПТипЗначения
{
    ИННФЛ,

    ОГРНИП,
}
