namespace MyShipPlugin.Convertors
{
    /// <summary>
    /// Единицы измерения координат
    /// </summary>
    public enum CoordinateUnits
    {
        // ReSharper disable InconsistentNaming
        Meters = 0,
        /// <summary>
        /// Degrees takes the value 1, following Meters.
        /// </summary>
        Degrees
        // ReSharper restore InconsistentNaming
    }


    /// <summary>
    /// Единицы измерения дистанции
    /// </summary>
    public enum DistanceUnits
    {
        // ReSharper disable InconsistentNaming
        NauticalMiles = 0, //милях
        /// <summary>
        /// Values follow in order from 0, so Kilometers is 1 and Meters is 2.
        /// </summary>
        Kilometers,    //километрах
        Meters,     //метрах
        // ReSharper restore InconsistentNaming
    }
}

namespace MyShipPlugin
{
    /// <summary>
    /// Перечисление уровней для качества сгеруированного сигнала.
    /// </summary>
    public enum SignalQuality
    {
        /// <summary>
        /// Обмен данными с симулятором не установлен.
        /// </summary>
        None = 0,

        /// <summary>
        /// Результаты до cих пор не получены. Обработка данных не делается. Цвет сигнала НПП: неактивен.
        /// </summary>
        Fix = 1,

        /// <summary>
        /// После проведения обработки получена вероятность попадания в зеленый диапазон.
        /// Цвет сигнала НПП: зеленый.
        /// </summary>
        Ok = 2,

        /// <summary>
        /// После проведения обработки получена вероятность попадания в желтый диапазон.
        /// Цвет сигнала НПП: желтый.
        /// </summary>
        Warning = 3,

        /// <summary>
        /// После проведения обработки получена вероятность попадания в красный диапазон
        /// Цвет сигнала НПП: красный.
        /// </summary>
        Error = 4
    }
}
