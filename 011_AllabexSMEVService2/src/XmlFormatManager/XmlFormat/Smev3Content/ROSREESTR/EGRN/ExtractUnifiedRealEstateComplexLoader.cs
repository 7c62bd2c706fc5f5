namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
	/// <summary>
	/// Базовый загрузчик выписок о едином недвижимом комплексе
	/// </summary>
	/// <typeparam name="T">Тип данных выписки</typeparam>
	public abstract class ExtractUnifiedRealEstateComplexLoader<T> : EgrnInfoLoader<T>
	{
	}
}
