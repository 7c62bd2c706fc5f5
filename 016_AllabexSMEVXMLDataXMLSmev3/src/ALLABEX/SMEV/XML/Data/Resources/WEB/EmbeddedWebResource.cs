/*
 * Builds a process-wide lookup table whose keys are absolute https addresses of .xsl stylesheets,
 * .xml dictionaries and .xsd schemas on portal.rosreestr.ru, and whose values start as relative
 * paths under Resources/WEB. The static field initializer fills the table with those relative
 * paths. The static constructor then replaces each value with the string
 * AssemblyResources.GetResourceUri returns for it. C# runs static field initializers before the
 * static constructor body, so the conversion loop always sees the complete table. Once type
 * initialization has run, code reading Resources gets the converted values rather than the
 * relative paths written here.
 */
using System.Collections.Generic;
using System.Linq;

namespace Allabex.SMEV.XML.Data.Resources.WEB;

/// <summary>
/// This static holder has no instance members, and all of its state lives in the single Resources
/// dictionary. Because the class declares a static constructor, the runtime initializes it at the
/// first access to a static member, so the GetResourceUri calls happen at that moment. If any step
/// of initialization throws, such as a duplicate key in the initializer or a failure inside
/// GetResourceUri, every later access to the class throws TypeInitializationException for the
/// lifetime of the application domain.
/// </summary>
public static class EmbeddedWebResource
{
    public static readonly Dictionary<string, string> Resources = new()
    {
        // Файлы ответов Росреестра, Выписка из ЕГРН о правах на объект недвижимости
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/04/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_04/Common.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/04/Extract.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_04/Extract.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/04/Footer.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_04/Footer.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/04/Header.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_04/Header.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/04/List.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_04/List.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/04/Notice.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_04/Notice.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/04/Output.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_04/Output.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/04/Refusal.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_04/Refusal.xsl" },

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/05/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_05/Common.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/05/Extract.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_05/Extract.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/05/Footer.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_05/Footer.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/05/Header.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_05/Header.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/05/List.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_05/List.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/05/Notice.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_05/Notice.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/05/Output.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_05/Output.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/05/Refusal.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_05/Refusal.xsl" },

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/06/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_06/Common.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/06/Extract.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_06/Extract.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/06/Footer.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_06/Footer.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/06/Header.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_06/Header.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/06/List.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_06/List.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/06/Notice.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_06/Notice.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/06/Output.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_06/Output.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/06/Refusal.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_06/Refusal.xsl" },

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/07/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_07/Common.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/07/Extract.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_07/Extract.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/07/Footer.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_07/Footer.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/07/Header.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_07/Header.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/07/List.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_07/List.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/07/Notice.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_07/Notice.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/07/Output.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_07/Output.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/07/Refusal.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_List/_07/Refusal.xsl" },

        // Файлы ответов Росреестра, Выписка из ЕГРН об основных характеристиках и зарегистрированных правах на объект недвижимости

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/04/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_04/Common.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/04/Extract.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_04/Extract.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/04/Footer.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_04/Footer.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/04/Header.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_04/Header.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/04/Notice.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_04/Notice.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/04/Object.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_04/Object.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/04/Output.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_04/Output.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/04/Refusal.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_04/Refusal.xsl" },

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/05/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_05/Common.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/05/Extract.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_05/Extract.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/05/Footer.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_05/Footer.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/05/Header.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_05/Header.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/05/Notice.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_05/Notice.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/05/Object.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_05/Object.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/05/Output.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_05/Output.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/05/Refusal.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_05/Refusal.xsl" },

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/06/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_06/Common.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/06/Extract.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_06/Extract.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/06/Footer.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_06/Footer.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/06/Header.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_06/Header.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/06/Notice.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_06/Notice.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/06/Object.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_06/Object.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/06/Output.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_06/Output.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/06/Refusal.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Object/_06/Refusal.xsl" },

        // Файлы ответов Росреестра, Выписка из ЕГРН об объекте недвижимости

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/04/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_04/Common.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/04/Extract.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_04/Extract.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/04/Footer.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_04/Footer.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/04/Header.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_04/Header.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/04/Notice.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_04/Notice.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/04/Output.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_04/Output.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/04/Refusal.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_04/Refusal.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/04/Subject.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_04/Subject.xsl" },

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/05/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_05/Common.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/05/Extract.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_05/Extract.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/05/Footer.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_05/Footer.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/05/Header.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_05/Header.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/05/Notice.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_05/Notice.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/05/Output.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_05/Output.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/05/Refusal.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_05/Refusal.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/05/Subject.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_05/Subject.xsl" },

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/06/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_06/Common.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/06/Extract.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_06/Extract.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/06/Footer.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_06/Footer.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/06/Header.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_06/Header.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/06/Notice.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_06/Notice.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/06/Output.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_06/Output.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/06/Refusal.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_06/Refusal.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/06/Subject.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_06/Subject.xsl" },

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/07/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_07/Common.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/07/Extract.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_07/Extract.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/07/Footer.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_07/Footer.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/07/Header.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_07/Header.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/07/Notice.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_07/Notice.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/07/Output.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_07/Output.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/07/Refusal.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_07/Refusal.xsl" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/07/Subject.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Subject/_07/Subject.xsl" },

        // КПЗУ

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/Common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/Common.xsl" },

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/dict/months.xml", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/dict/months.xml" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/dict/unit_measure_qual.xml", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/dict/unit_measure_qual.xml" },

        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/schema/KPZU_v06/SchemaCommon/dAllDocumentsOut_v03.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/schema/KPZU_v06/SchemaCommon/dAllDocumentsOut_v03.xsd" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/schema/KPZU_v06/SchemaCommon/dAllowedUse_v02.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/schema/KPZU_v06/SchemaCommon/dAllowedUse_v02.xsd" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/schema/KPZU_v06/SchemaCommon/dCategories_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/schema/KPZU_v06/SchemaCommon/dCategories_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/schema/KPZU_v06/SchemaCommon/dForestCategoryProtective_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/schema/KPZU_v06/SchemaCommon/dForestCategoryProtective_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/schema/KPZU_v06/SchemaCommon/dForestEncumbrances_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/schema/KPZU_v06/SchemaCommon/dForestEncumbrances_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/schema/KPZU_v06/SchemaCommon/dForestUse_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/schema/KPZU_v06/SchemaCommon/dForestUse_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/schema/KPZU_v06/SchemaCommon/dNaturalObjects_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/schema/KPZU_v06/SchemaCommon/dNaturalObjects_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/schema/KPZU_v06/SchemaCommon/dOldNumber_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/schema/KPZU_v06/SchemaCommon/dOldNumber_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/schema/KPZU_v06/SchemaCommon/dRegionsRF_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/schema/KPZU_v06/SchemaCommon/dRegionsRF_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/07/schema/KPZU_v06/SchemaCommon/dUtilizations_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/EGRP/Reestr_Extract_Gkn/ZU/_07/schema/KPZU_v06/SchemaCommon/dUtilizations_v01.xsd" },

        // Файлы ответов Росреестра, Выписка из ЕГРН об основных характеристиках объекта недвижимости - КПЗУ

        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/05/common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_05/common.xsl" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/05/dict/months.xml", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_05/dict/months.xml" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/05/dict/unit_measure_qual.xml", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_05/dict/unit_measure_qual.xml" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/05/schema/KPZU_v05/SchemaCommon/dAllDocumentsOut_v02.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_05/schema/KPZU_v05/SchemaCommon/dAllDocumentsOut_v02.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/05/schema/KPZU_v05/SchemaCommon/dCategories_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_05/schema/KPZU_v05/SchemaCommon/dCategories_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/05/schema/KPZU_v05/SchemaCommon/dEncumbrances_v02.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_05/schema/KPZU_v05/SchemaCommon/dEncumbrances_v02.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/05/schema/KPZU_v05/SchemaCommon/dForestUse_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_05/schema/KPZU_v05/SchemaCommon/dForestUse_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/05/schema/KPZU_v05/SchemaCommon/dNaturalObjects_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_05/schema/KPZU_v05/SchemaCommon/dNaturalObjects_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/05/schema/KPZU_v05/SchemaCommon/dRegionsRF_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_05/schema/KPZU_v05/SchemaCommon/dRegionsRF_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/05/schema/KPZU_v05/SchemaCommon/dRights_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_05/schema/KPZU_v05/SchemaCommon/dRights_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/05/schema/KPZU_v05/SchemaCommon/dUtilizations_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_05/schema/KPZU_v05/SchemaCommon/dUtilizations_v01.xsd" },

        // Файлы ответов Росреестра, Уведомление об отказе в предоставлении сведений об объекте недвижимости или дата, до которой поиск невозможен

        { "https://portal.rosreestr.ru/xsl/GKN/RefusalNoData/03/common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/RefusalNoData/_03/common.xsl" },

        // Файлы ответов Росреестра, Выписка из ЕГРН об основных характеристиках объекта недвижимости - КПЗУ (2022)
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/common.xsl" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/dict/months.xml", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/dict/months.xml" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/dict/unit_measure_qual.xml", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/dict/unit_measure_qual.xml" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/schema/KPZU_v06/SchemaCommon/dAllDocumentsOut_v03.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/schema/KPZU_v06/SchemaCommon/dAllDocumentsOut_v03.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/schema/KPZU_v06/SchemaCommon/dAllowedUse_v02.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/schema/KPZU_v06/SchemaCommon/dAllowedUse_v02.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/schema/KPZU_v06/SchemaCommon/dCategories_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/schema/KPZU_v06/SchemaCommon/dCategories_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/schema/KPZU_v06/SchemaCommon/dEncumbrances_v03.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/schema/KPZU_v06/SchemaCommon/dEncumbrances_v03.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/schema/KPZU_v06/SchemaCommon/dForestCategoryProtective_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/schema/KPZU_v06/SchemaCommon/dForestCategoryProtective_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/schema/KPZU_v06/SchemaCommon/dForestEncumbrances_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/schema/KPZU_v06/SchemaCommon/dForestEncumbrances_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/schema/KPZU_v06/SchemaCommon/dForestUse_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/schema/KPZU_v06/SchemaCommon/dForestUse_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/schema/KPZU_v06/SchemaCommon/dNaturalObjects_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/schema/KPZU_v06/SchemaCommon/dNaturalObjects_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/schema/KPZU_v06/SchemaCommon/dRegionsRF_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/schema/KPZU_v06/SchemaCommon/dRegionsRF_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/schema/KPZU_v06/SchemaCommon/dRights_v02.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/schema/KPZU_v06/SchemaCommon/dRights_v02.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus_KP/06/schema/KPZU_v06/SchemaCommon/dUtilizations_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus_KP/_06/schema/KPZU_v06/SchemaCommon/dUtilizations_v01.xsd" },

        // Файлы ответов Росреестра, Выписка из ЕГРН об основных характеристиках объекта недвижимости - КВЗУ
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/common.xsl", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/common.xsl" },

        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/dict/months.xml", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/dict/months.xml" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/dict/unit_measure_qual.xml", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/dict/unit_measure_qual.xml" },

        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/schema/KVZU_v07/SchemaCommon/dAllDocumentsOut_v03.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/schema/KVZU_v07/SchemaCommon/dAllDocumentsOut_v03.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/schema/KVZU_v07/SchemaCommon/dAllowedUse_v02.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/schema/KVZU_v07/SchemaCommon/dAllowedUse_v02.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/schema/KVZU_v07/SchemaCommon/dCategories_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/schema/KVZU_v07/SchemaCommon/dCategories_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/schema/KVZU_v07/SchemaCommon/dEncumbrances_v03.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/schema/KVZU_v07/SchemaCommon/dEncumbrances_v03.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/schema/KVZU_v07/SchemaCommon/dForestCategoryProtective_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/schema/KVZU_v07/SchemaCommon/dForestCategoryProtective_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/schema/KVZU_v07/SchemaCommon/dForestEncumbrances_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/schema/KVZU_v07/SchemaCommon/dForestEncumbrances_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/schema/KVZU_v07/SchemaCommon/dForestUse_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/schema/KVZU_v07/SchemaCommon/dForestUse_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/schema/KVZU_v07/SchemaCommon/dNaturalObjects_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/schema/KVZU_v07/SchemaCommon/dNaturalObjects_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/schema/KVZU_v07/SchemaCommon/dRegionsRF_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/schema/KVZU_v07/SchemaCommon/dRegionsRF_v01.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/schema/KVZU_v07/SchemaCommon/dRights_v02.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/schema/KVZU_v07/SchemaCommon/dRights_v02.xsd" },
        { "https://portal.rosreestr.ru/xsl/GKN/Vidimus/07/schema/KVZU_v07/SchemaCommon/dUtilizations_v01.xsd", "Resources/WEB/portal.rosreestr.ru/xsl/GKN/Vidimus/_07/schema/KVZU_v07/SchemaCommon/dUtilizations_v01.xsd" },
    };

    /// <summary>
    /// The static constructor runs after the field initializer has filled Resources and before any
    /// other code, on any thread, can read it. It performs the one-time conversion of every stored
    /// relative path. As a worked case, the entry for ".../GKN/RefusalNoData/03/common.xsl" enters
    /// holding "Resources/WEB/portal.rosreestr.ru/xsl/GKN/RefusalNoData/_03/common.xsl" and leaves
    /// holding whatever GetResourceUri returns for that path. Keys are never touched, so the set
    /// and count of entries stay as declared, and only the values change.
    /// </summary>
    static EmbeddedWebResource()
    {
        // Copying the keys into an array first means the loop walks a fixed snapshot instead of
        // the dictionary's live key collection. Writing values inside the loop therefore cannot
        // disturb the enumeration. Assigning through the indexer while enumerating Keys directly
        // may invalidate the enumerator and throw InvalidOperationException, depending on the
        // runtime. Conversion follows the dictionary's internal order, which has no effect on the
        // result because each entry is converted independently of the others.
        foreach (string url in Resources.Keys.ToArray())
        {
            // This line reads the relative path stored by the field initializer. The key comes
            // from a snapshot of this same dictionary, and no entry is removed during the loop, so
            // the lookup cannot raise KeyNotFoundException.
            string path = Resources[url];
            // Assigning through the indexer to an existing key replaces the value in place rather
            // than adding an entry, so no duplicate-key exception can arise and the entry count
            // does not grow. If GetResourceUri throws for some path, the loop stops there: earlier
            // entries are converted and later ones still hold relative paths. The exception then
            // surfaces wrapped in TypeInitializationException, and the class is unusable
            // afterwards.
            Resources[url] = AssemblyResources.GetResourceUri(path);
        }
    }
}
