namespace Calnevan.Ui
{
    /// <summary>
    /// 显示隐藏状态
    /// </summary>
	public enum DisplayState
    {
        /// <summary>
        /// HIDE is first and so zero, the default state.
        /// </summary>
        HIDE,
        SHOW
    }

}
