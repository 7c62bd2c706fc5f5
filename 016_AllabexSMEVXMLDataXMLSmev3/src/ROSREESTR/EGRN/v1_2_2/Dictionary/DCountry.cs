namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_2.Dictionary
{
    public class DCountry_v026
    {
        public const string NAMESPACE = "http://rosreestr.ru/services/v0.26/commons/directories/country";

        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = NAMESPACE)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = NAMESPACE, IsNullable = false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
        public enum DCountry
        {

            [System.Xml.Serialization.XmlEnumAttribute("848000000004")]
            CODE_848000000004,

            [System.Xml.Serialization.XmlEnumAttribute("848000000008")]
            CODE_848000000008,

            [System.Xml.Serialization.XmlEnumAttribute("848000000010")]
            CODE_848000000010,

            [System.Xml.Serialization.XmlEnumAttribute("848000000012")]
            CODE_848000000012,

            [System.Xml.Serialization.XmlEnumAttribute("848000000016")]
            CODE_848000000016,

            [System.Xml.Serialization.XmlEnumAttribute("848000000020")]
            CODE_848000000020,

            [System.Xml.Serialization.XmlEnumAttribute("848000000024")]
            CODE_848000000024,

            [System.Xml.Serialization.XmlEnumAttribute("848000000028")]
            CODE_848000000028,

            [System.Xml.Serialization.XmlEnumAttribute("848000000031")]
            CODE_848000000031,

            [System.Xml.Serialization.XmlEnumAttribute("848000000032")]
            CODE_848000000032,

            [System.Xml.Serialization.XmlEnumAttribute("848000000036")]
            CODE_848000000036,

            [System.Xml.Serialization.XmlEnumAttribute("848000000040")]
            CODE_848000000040,

            [System.Xml.Serialization.XmlEnumAttribute("848000000044")]
            CODE_848000000044,

            [System.Xml.Serialization.XmlEnumAttribute("848000000048")]
            CODE_848000000048,

            [System.Xml.Serialization.XmlEnumAttribute("848000000050")]
            CODE_848000000050,

            [System.Xml.Serialization.XmlEnumAttribute("848000000051")]
            CODE_848000000051,

            [System.Xml.Serialization.XmlEnumAttribute("848000000052")]
            CODE_848000000052,

            [System.Xml.Serialization.XmlEnumAttribute("848000000056")]
            CODE_848000000056,

            [System.Xml.Serialization.XmlEnumAttribute("848000000060")]
            CODE_848000000060,

            [System.Xml.Serialization.XmlEnumAttribute("848000000064")]
            CODE_848000000064,

            [System.Xml.Serialization.XmlEnumAttribute("848000000068")]
            CODE_848000000068,

            [System.Xml.Serialization.XmlEnumAttribute("848000000070")]
            CODE_848000000070,

            [System.Xml.Serialization.XmlEnumAttribute("848000000072")]
            CODE_848000000072,

            [System.Xml.Serialization.XmlEnumAttribute("848000000074")]
            CODE_848000000074,

            [System.Xml.Serialization.XmlEnumAttribute("848000000076")]
            CODE_848000000076,

            [System.Xml.Serialization.XmlEnumAttribute("848000000084")]
            CODE_848000000084,

            [System.Xml.Serialization.XmlEnumAttribute("848000000086")]
            CODE_848000000086,

            [System.Xml.Serialization.XmlEnumAttribute("848000000090")]
            CODE_848000000090,

            [System.Xml.Serialization.XmlEnumAttribute("848000000092")]
            CODE_848000000092,

            [System.Xml.Serialization.XmlEnumAttribute("848000000096")]
            CODE_848000000096,

            [System.Xml.Serialization.XmlEnumAttribute("848000000100")]
            CODE_848000000100,

            [System.Xml.Serialization.XmlEnumAttribute("848000000104")]
            CODE_848000000104,

            [System.Xml.Serialization.XmlEnumAttribute("848000000108")]
            CODE_848000000108,

            [System.Xml.Serialization.XmlEnumAttribute("848000000112")]
            CODE_848000000112,

            [System.Xml.Serialization.XmlEnumAttribute("848000000116")]
            CODE_848000000116,

            [System.Xml.Serialization.XmlEnumAttribute("848000000120")]
            CODE_848000000120,

            [System.Xml.Serialization.XmlEnumAttribute("848000000124")]
            CODE_848000000124,

            [System.Xml.Serialization.XmlEnumAttribute("848000000132")]
            CODE_848000000132,

            [System.Xml.Serialization.XmlEnumAttribute("848000000136")]
            CODE_848000000136,

            [System.Xml.Serialization.XmlEnumAttribute("848000000140")]
            CODE_848000000140,

            [System.Xml.Serialization.XmlEnumAttribute("848000000144")]
            CODE_848000000144,

            [System.Xml.Serialization.XmlEnumAttribute("848000000148")]
            CODE_848000000148,

            [System.Xml.Serialization.XmlEnumAttribute("848000000152")]
            CODE_848000000152,

            [System.Xml.Serialization.XmlEnumAttribute("848000000156")]
            CODE_848000000156,

            [System.Xml.Serialization.XmlEnumAttribute("848000000158")]
            CODE_848000000158,

            [System.Xml.Serialization.XmlEnumAttribute("848000000162")]
            CODE_848000000162,

            [System.Xml.Serialization.XmlEnumAttribute("848000000166")]
            CODE_848000000166,

            [System.Xml.Serialization.XmlEnumAttribute("848000000170")]
            CODE_848000000170,

            [System.Xml.Serialization.XmlEnumAttribute("848000000174")]
            CODE_848000000174,

            [System.Xml.Serialization.XmlEnumAttribute("848000000175")]
            CODE_848000000175,

            [System.Xml.Serialization.XmlEnumAttribute("848000000178")]
            CODE_848000000178,

            [System.Xml.Serialization.XmlEnumAttribute("848000000180")]
            CODE_848000000180,

            [System.Xml.Serialization.XmlEnumAttribute("848000000184")]
            CODE_848000000184,

            [System.Xml.Serialization.XmlEnumAttribute("848000000188")]
            CODE_848000000188,

            [System.Xml.Serialization.XmlEnumAttribute("848000000191")]
            CODE_848000000191,

            [System.Xml.Serialization.XmlEnumAttribute("848000000192")]
            CODE_848000000192,

            [System.Xml.Serialization.XmlEnumAttribute("848000000196")]
            CODE_848000000196,

            [System.Xml.Serialization.XmlEnumAttribute("848000000203")]
            CODE_848000000203,

            [System.Xml.Serialization.XmlEnumAttribute("848000000204")]
            CODE_848000000204,

            [System.Xml.Serialization.XmlEnumAttribute("848000000208")]
            CODE_848000000208,

            [System.Xml.Serialization.XmlEnumAttribute("848000000212")]
            CODE_848000000212,

            [System.Xml.Serialization.XmlEnumAttribute("848000000214")]
            CODE_848000000214,

            [System.Xml.Serialization.XmlEnumAttribute("848000000218")]
            CODE_848000000218,

            [System.Xml.Serialization.XmlEnumAttribute("848000000222")]
            CODE_848000000222,

            [System.Xml.Serialization.XmlEnumAttribute("848000000226")]
            CODE_848000000226,

            [System.Xml.Serialization.XmlEnumAttribute("848000000231")]
            CODE_848000000231,

            [System.Xml.Serialization.XmlEnumAttribute("848000000232")]
            CODE_848000000232,

            [System.Xml.Serialization.XmlEnumAttribute("848000000233")]
            CODE_848000000233,

            [System.Xml.Serialization.XmlEnumAttribute("848000000234")]
            CODE_848000000234,

            [System.Xml.Serialization.XmlEnumAttribute("848000000238")]
            CODE_848000000238,

            [System.Xml.Serialization.XmlEnumAttribute("848000000239")]
            CODE_848000000239,

            [System.Xml.Serialization.XmlEnumAttribute("848000000242")]
            CODE_848000000242,

            [System.Xml.Serialization.XmlEnumAttribute("848000000246")]
            CODE_848000000246,

            [System.Xml.Serialization.XmlEnumAttribute("848000000248")]
            CODE_848000000248,

            [System.Xml.Serialization.XmlEnumAttribute("848000000250")]
            CODE_848000000250,

            [System.Xml.Serialization.XmlEnumAttribute("848000000254")]
            CODE_848000000254,

            [System.Xml.Serialization.XmlEnumAttribute("848000000258")]
            CODE_848000000258,

            [System.Xml.Serialization.XmlEnumAttribute("848000000260")]
            CODE_848000000260,

            [System.Xml.Serialization.XmlEnumAttribute("848000000262")]
            CODE_848000000262,

            [System.Xml.Serialization.XmlEnumAttribute("848000000266")]
            CODE_848000000266,

            [System.Xml.Serialization.XmlEnumAttribute("848000000268")]
            CODE_848000000268,

            [System.Xml.Serialization.XmlEnumAttribute("848000000270")]
            CODE_848000000270,

            [System.Xml.Serialization.XmlEnumAttribute("848000000275")]
            CODE_848000000275,

            [System.Xml.Serialization.XmlEnumAttribute("848000000276")]
            CODE_848000000276,

            [System.Xml.Serialization.XmlEnumAttribute("848000000288")]
            CODE_848000000288,

            [System.Xml.Serialization.XmlEnumAttribute("848000000292")]
            CODE_848000000292,

            [System.Xml.Serialization.XmlEnumAttribute("848000000296")]
            CODE_848000000296,

            [System.Xml.Serialization.XmlEnumAttribute("848000000300")]
            CODE_848000000300,

            [System.Xml.Serialization.XmlEnumAttribute("848000000304")]
            CODE_848000000304,

            [System.Xml.Serialization.XmlEnumAttribute("848000000308")]
            CODE_848000000308,

            [System.Xml.Serialization.XmlEnumAttribute("848000000312")]
            CODE_848000000312,

            [System.Xml.Serialization.XmlEnumAttribute("848000000316")]
            CODE_848000000316,

            [System.Xml.Serialization.XmlEnumAttribute("848000000320")]
            CODE_848000000320,

            [System.Xml.Serialization.XmlEnumAttribute("848000000324")]
            CODE_848000000324,

            [System.Xml.Serialization.XmlEnumAttribute("848000000328")]
            CODE_848000000328,

            [System.Xml.Serialization.XmlEnumAttribute("848000000332")]
            CODE_848000000332,

            [System.Xml.Serialization.XmlEnumAttribute("848000000334")]
            CODE_848000000334,

            [System.Xml.Serialization.XmlEnumAttribute("848000000336")]
            CODE_848000000336,

            [System.Xml.Serialization.XmlEnumAttribute("848000000340")]
            CODE_848000000340,

            [System.Xml.Serialization.XmlEnumAttribute("848000000344")]
            CODE_848000000344,

            [System.Xml.Serialization.XmlEnumAttribute("848000000348")]
            CODE_848000000348,

            [System.Xml.Serialization.XmlEnumAttribute("848000000352")]
            CODE_848000000352,

            [System.Xml.Serialization.XmlEnumAttribute("848000000356")]
            CODE_848000000356,

            [System.Xml.Serialization.XmlEnumAttribute("848000000360")]
            CODE_848000000360,

            [System.Xml.Serialization.XmlEnumAttribute("848000000364")]
            CODE_848000000364,

            [System.Xml.Serialization.XmlEnumAttribute("848000000368")]
            CODE_848000000368,

            [System.Xml.Serialization.XmlEnumAttribute("848000000372")]
            CODE_848000000372,

            [System.Xml.Serialization.XmlEnumAttribute("848000000376")]
            CODE_848000000376,

            [System.Xml.Serialization.XmlEnumAttribute("848000000380")]
            CODE_848000000380,

            [System.Xml.Serialization.XmlEnumAttribute("848000000384")]
            CODE_848000000384,

            [System.Xml.Serialization.XmlEnumAttribute("848000000388")]
            CODE_848000000388,

            [System.Xml.Serialization.XmlEnumAttribute("848000000392")]
            CODE_848000000392,

            [System.Xml.Serialization.XmlEnumAttribute("848000000398")]
            CODE_848000000398,

            [System.Xml.Serialization.XmlEnumAttribute("848000000400")]
            CODE_848000000400,

            [System.Xml.Serialization.XmlEnumAttribute("848000000404")]
            CODE_848000000404,

            [System.Xml.Serialization.XmlEnumAttribute("848000000408")]
            CODE_848000000408,

            [System.Xml.Serialization.XmlEnumAttribute("848000000410")]
            CODE_848000000410,

            [System.Xml.Serialization.XmlEnumAttribute("848000000414")]
            CODE_848000000414,

            [System.Xml.Serialization.XmlEnumAttribute("848000000417")]
            CODE_848000000417,

            [System.Xml.Serialization.XmlEnumAttribute("848000000418")]
            CODE_848000000418,

            [System.Xml.Serialization.XmlEnumAttribute("848000000422")]
            CODE_848000000422,

            [System.Xml.Serialization.XmlEnumAttribute("848000000426")]
            CODE_848000000426,

            [System.Xml.Serialization.XmlEnumAttribute("848000000428")]
            CODE_848000000428,

            [System.Xml.Serialization.XmlEnumAttribute("848000000430")]
            CODE_848000000430,

            [System.Xml.Serialization.XmlEnumAttribute("848000000434")]
            CODE_848000000434,

            [System.Xml.Serialization.XmlEnumAttribute("848000000438")]
            CODE_848000000438,

            [System.Xml.Serialization.XmlEnumAttribute("848000000440")]
            CODE_848000000440,

            [System.Xml.Serialization.XmlEnumAttribute("848000000442")]
            CODE_848000000442,

            [System.Xml.Serialization.XmlEnumAttribute("848000000446")]
            CODE_848000000446,

            [System.Xml.Serialization.XmlEnumAttribute("848000000450")]
            CODE_848000000450,

            [System.Xml.Serialization.XmlEnumAttribute("848000000454")]
            CODE_848000000454,

            [System.Xml.Serialization.XmlEnumAttribute("848000000458")]
            CODE_848000000458,

            [System.Xml.Serialization.XmlEnumAttribute("848000000462")]
            CODE_848000000462,

            [System.Xml.Serialization.XmlEnumAttribute("848000000466")]
            CODE_848000000466,

            [System.Xml.Serialization.XmlEnumAttribute("848000000470")]
            CODE_848000000470,

            [System.Xml.Serialization.XmlEnumAttribute("848000000474")]
            CODE_848000000474,

            [System.Xml.Serialization.XmlEnumAttribute("848000000478")]
            CODE_848000000478,

            [System.Xml.Serialization.XmlEnumAttribute("848000000492")]
            CODE_848000000492,

            [System.Xml.Serialization.XmlEnumAttribute("848000000496")]
            CODE_848000000496,

            [System.Xml.Serialization.XmlEnumAttribute("848000000498")]
            CODE_848000000498,

            [System.Xml.Serialization.XmlEnumAttribute("848000000499")]
            CODE_848000000499,

            [System.Xml.Serialization.XmlEnumAttribute("848000000500")]
            CODE_848000000500,

            [System.Xml.Serialization.XmlEnumAttribute("848000000504")]
            CODE_848000000504,

            [System.Xml.Serialization.XmlEnumAttribute("848000000508")]
            CODE_848000000508,

            [System.Xml.Serialization.XmlEnumAttribute("848000000512")]
            CODE_848000000512,

            [System.Xml.Serialization.XmlEnumAttribute("848000000516")]
            CODE_848000000516,

            [System.Xml.Serialization.XmlEnumAttribute("848000000520")]
            CODE_848000000520,

            [System.Xml.Serialization.XmlEnumAttribute("848000000524")]
            CODE_848000000524,

            [System.Xml.Serialization.XmlEnumAttribute("848000000528")]
            CODE_848000000528,

            [System.Xml.Serialization.XmlEnumAttribute("848000000530")]
            CODE_848000000530,

            [System.Xml.Serialization.XmlEnumAttribute("848000000533")]
            CODE_848000000533,

            [System.Xml.Serialization.XmlEnumAttribute("848000000540")]
            CODE_848000000540,

            [System.Xml.Serialization.XmlEnumAttribute("848000000548")]
            CODE_848000000548,

            [System.Xml.Serialization.XmlEnumAttribute("848000000554")]
            CODE_848000000554,

            [System.Xml.Serialization.XmlEnumAttribute("848000000558")]
            CODE_848000000558,

            [System.Xml.Serialization.XmlEnumAttribute("848000000562")]
            CODE_848000000562,

            [System.Xml.Serialization.XmlEnumAttribute("848000000566")]
            CODE_848000000566,

            [System.Xml.Serialization.XmlEnumAttribute("848000000570")]
            CODE_848000000570,

            [System.Xml.Serialization.XmlEnumAttribute("848000000574")]
            CODE_848000000574,

            [System.Xml.Serialization.XmlEnumAttribute("848000000578")]
            CODE_848000000578,

            [System.Xml.Serialization.XmlEnumAttribute("848000000580")]
            CODE_848000000580,

            [System.Xml.Serialization.XmlEnumAttribute("848000000581")]
            CODE_848000000581,

            [System.Xml.Serialization.XmlEnumAttribute("848000000583")]
            CODE_848000000583,

            [System.Xml.Serialization.XmlEnumAttribute("848000000584")]
            CODE_848000000584,

            [System.Xml.Serialization.XmlEnumAttribute("848000000585")]
            CODE_848000000585,

            [System.Xml.Serialization.XmlEnumAttribute("848000000586")]
            CODE_848000000586,

            [System.Xml.Serialization.XmlEnumAttribute("848000000591")]
            CODE_848000000591,

            [System.Xml.Serialization.XmlEnumAttribute("848000000598")]
            CODE_848000000598,

            [System.Xml.Serialization.XmlEnumAttribute("848000000600")]
            CODE_848000000600,

            [System.Xml.Serialization.XmlEnumAttribute("848000000604")]
            CODE_848000000604,

            [System.Xml.Serialization.XmlEnumAttribute("848000000608")]
            CODE_848000000608,

            [System.Xml.Serialization.XmlEnumAttribute("848000000612")]
            CODE_848000000612,

            [System.Xml.Serialization.XmlEnumAttribute("848000000616")]
            CODE_848000000616,

            [System.Xml.Serialization.XmlEnumAttribute("848000000620")]
            CODE_848000000620,

            [System.Xml.Serialization.XmlEnumAttribute("848000000624")]
            CODE_848000000624,

            [System.Xml.Serialization.XmlEnumAttribute("848000000626")]
            CODE_848000000626,

            [System.Xml.Serialization.XmlEnumAttribute("848000000630")]
            CODE_848000000630,

            [System.Xml.Serialization.XmlEnumAttribute("848000000634")]
            CODE_848000000634,

            [System.Xml.Serialization.XmlEnumAttribute("848000000638")]
            CODE_848000000638,

            [System.Xml.Serialization.XmlEnumAttribute("848000000642")]
            CODE_848000000642,

            [System.Xml.Serialization.XmlEnumAttribute("848000000643")]
            CODE_848000000643,

            [System.Xml.Serialization.XmlEnumAttribute("848000000646")]
            CODE_848000000646,

            [System.Xml.Serialization.XmlEnumAttribute("848000000652")]
            CODE_848000000652,

            [System.Xml.Serialization.XmlEnumAttribute("848000000654")]
            CODE_848000000654,

            [System.Xml.Serialization.XmlEnumAttribute("848000000659")]
            CODE_848000000659,

            [System.Xml.Serialization.XmlEnumAttribute("848000000660")]
            CODE_848000000660,

            [System.Xml.Serialization.XmlEnumAttribute("848000000662")]
            CODE_848000000662,

            [System.Xml.Serialization.XmlEnumAttribute("848000000663")]
            CODE_848000000663,

            [System.Xml.Serialization.XmlEnumAttribute("848000000666")]
            CODE_848000000666,

            [System.Xml.Serialization.XmlEnumAttribute("848000000670")]
            CODE_848000000670,

            [System.Xml.Serialization.XmlEnumAttribute("848000000674")]
            CODE_848000000674,

            [System.Xml.Serialization.XmlEnumAttribute("848000000678")]
            CODE_848000000678,

            [System.Xml.Serialization.XmlEnumAttribute("848000000682")]
            CODE_848000000682,

            [System.Xml.Serialization.XmlEnumAttribute("848000000686")]
            CODE_848000000686,

            [System.Xml.Serialization.XmlEnumAttribute("848000000688")]
            CODE_848000000688,

            [System.Xml.Serialization.XmlEnumAttribute("848000000690")]
            CODE_848000000690,

            [System.Xml.Serialization.XmlEnumAttribute("848000000694")]
            CODE_848000000694,

            [System.Xml.Serialization.XmlEnumAttribute("848000000702")]
            CODE_848000000702,

            [System.Xml.Serialization.XmlEnumAttribute("848000000703")]
            CODE_848000000703,

            [System.Xml.Serialization.XmlEnumAttribute("848000000704")]
            CODE_848000000704,

            [System.Xml.Serialization.XmlEnumAttribute("848000000705")]
            CODE_848000000705,

            [System.Xml.Serialization.XmlEnumAttribute("848000000706")]
            CODE_848000000706,

            [System.Xml.Serialization.XmlEnumAttribute("848000000710")]
            CODE_848000000710,

            [System.Xml.Serialization.XmlEnumAttribute("848000000716")]
            CODE_848000000716,

            [System.Xml.Serialization.XmlEnumAttribute("848000000724")]
            CODE_848000000724,

            [System.Xml.Serialization.XmlEnumAttribute("848000000732")]
            CODE_848000000732,

            [System.Xml.Serialization.XmlEnumAttribute("848000000736")]
            CODE_848000000736,

            [System.Xml.Serialization.XmlEnumAttribute("848000000740")]
            CODE_848000000740,

            [System.Xml.Serialization.XmlEnumAttribute("848000000744")]
            CODE_848000000744,

            [System.Xml.Serialization.XmlEnumAttribute("848000000748")]
            CODE_848000000748,

            [System.Xml.Serialization.XmlEnumAttribute("848000000752")]
            CODE_848000000752,

            [System.Xml.Serialization.XmlEnumAttribute("848000000756")]
            CODE_848000000756,

            [System.Xml.Serialization.XmlEnumAttribute("848000000760")]
            CODE_848000000760,

            [System.Xml.Serialization.XmlEnumAttribute("848000000762")]
            CODE_848000000762,

            [System.Xml.Serialization.XmlEnumAttribute("848000000764")]
            CODE_848000000764,

            [System.Xml.Serialization.XmlEnumAttribute("848000000768")]
            CODE_848000000768,

            [System.Xml.Serialization.XmlEnumAttribute("848000000772")]
            CODE_848000000772,

            [System.Xml.Serialization.XmlEnumAttribute("848000000776")]
            CODE_848000000776,

            [System.Xml.Serialization.XmlEnumAttribute("848000000780")]
            CODE_848000000780,

            [System.Xml.Serialization.XmlEnumAttribute("848000000784")]
            CODE_848000000784,

            [System.Xml.Serialization.XmlEnumAttribute("848000000788")]
            CODE_848000000788,

            [System.Xml.Serialization.XmlEnumAttribute("848000000792")]
            CODE_848000000792,

            [System.Xml.Serialization.XmlEnumAttribute("848000000795")]
            CODE_848000000795,

            [System.Xml.Serialization.XmlEnumAttribute("848000000796")]
            CODE_848000000796,

            [System.Xml.Serialization.XmlEnumAttribute("848000000798")]
            CODE_848000000798,

            [System.Xml.Serialization.XmlEnumAttribute("848000000800")]
            CODE_848000000800,

            [System.Xml.Serialization.XmlEnumAttribute("848000000804")]
            CODE_848000000804,

            [System.Xml.Serialization.XmlEnumAttribute("848000000807")]
            CODE_848000000807,

            [System.Xml.Serialization.XmlEnumAttribute("848000000818")]
            CODE_848000000818,

            [System.Xml.Serialization.XmlEnumAttribute("848000000826")]
            CODE_848000000826,

            [System.Xml.Serialization.XmlEnumAttribute("848000000831")]
            CODE_848000000831,

            [System.Xml.Serialization.XmlEnumAttribute("848000000832")]
            CODE_848000000832,

            [System.Xml.Serialization.XmlEnumAttribute("848000000833")]
            CODE_848000000833,

            [System.Xml.Serialization.XmlEnumAttribute("848000000834")]
            CODE_848000000834,

            [System.Xml.Serialization.XmlEnumAttribute("848000000840")]
            CODE_848000000840,

            [System.Xml.Serialization.XmlEnumAttribute("848000000850")]
            CODE_848000000850,

            [System.Xml.Serialization.XmlEnumAttribute("848000000854")]
            CODE_848000000854,

            [System.Xml.Serialization.XmlEnumAttribute("848000000858")]
            CODE_848000000858,

            [System.Xml.Serialization.XmlEnumAttribute("848000000860")]
            CODE_848000000860,

            [System.Xml.Serialization.XmlEnumAttribute("848000000862")]
            CODE_848000000862,

            [System.Xml.Serialization.XmlEnumAttribute("848000000876")]
            CODE_848000000876,

            [System.Xml.Serialization.XmlEnumAttribute("848000000882")]
            CODE_848000000882,

            [System.Xml.Serialization.XmlEnumAttribute("848000000887")]
            CODE_848000000887,

            [System.Xml.Serialization.XmlEnumAttribute("848000000894")]
            CODE_848000000894,

            [System.Xml.Serialization.XmlEnumAttribute("848000000895")]
            CODE_848000000895,

            [System.Xml.Serialization.XmlEnumAttribute("848000000896")]
            CODE_848000000896,

            [System.Xml.Serialization.XmlEnumAttribute("848000008480")]
            CODE_848000008480,

            [System.Xml.Serialization.XmlEnumAttribute("848000008484")]
            CODE_848000008484,
        }

    }
}
