namespace Agilent.BELDEREX.Analysis.Operation {
    /// <summary>
    /// PreferenceEditControl の設定ファイルが実際に編集されたときに発行されます。
    /// </summary>
    public delegate void PreferenceEditEventHandler(object sender,
        PreferenceEditEventArgs e);
}
