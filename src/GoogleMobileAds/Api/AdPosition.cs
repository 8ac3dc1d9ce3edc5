namespace GoogleMobileAds.Api
{
    /// <summary>
    /// AdView / Bannerの位置を定義
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Position at top of divice.
        /// デバイス各カラムの上
        /// </summary>
        Top,

        /// <summary>
        /// Position at bottom of device.
        /// デバイス各カラムの下
        /// </summary>
        Bottom,

        /// <summary>
        /// Position in TopLeft of device.
        /// デバイス画面上部左
        /// </summary>
        TopLeft,

        /// <summary>
        /// Position in TopRight of device.
        /// デバイス画面上部右
        /// </summary>
        TopRight,

        /// <summary>
        /// Position in BottomLeft of device.
        /// デバイス画面下部左
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Position in BottomRight of device.
        /// デバイス画面下部右
        /// </summary>
        BottomRight,

        /// <summary>
        /// Position in Center of device.
        /// デバイス画面中央
        /// </summary>
        Center
    }
}
