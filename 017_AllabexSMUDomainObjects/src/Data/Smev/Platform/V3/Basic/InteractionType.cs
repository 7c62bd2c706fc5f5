namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary> Тип команды в СМЭВ 3 </summary>
    public enum InteractionType
    {
        /// <summary> Гражданин -> Ведомство </summary>
        PGU2OIV = 0,

        /// <summary> Ведомство -> Ведомство </summary>
        OIV2OIV = 1,

        /// <summary> Ведомство -> Ведомство </summary>
        OIV2sameOIV = 2,

        /// <summary> Зарядчик -> Шлюз </summary>
        Charger2PaymentGate = 3,

        /// <summary> Шлюз -> Казна </summary>
        PaymentGate2Treasury = 4,

        /// <summary> Ведомство -> Казна </summary>
        OIV2Treasury = 5,

        /// <summary> Другое </summary>
        other = 6,

        /// <summary> Не определен </summary>
        NotDetected = 7
    }
}
