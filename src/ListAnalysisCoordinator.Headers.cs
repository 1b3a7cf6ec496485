namespace Agilent.BELDEREX.Analysis.Operation
{
  using System;

  using Agilent.BELDEREX.DataModels;

  public partial class ListAnalysisCoordinator
  {
    /// <summary>
    /// Encloses the unit symbol in a column header, for example "Id (A)".
    /// </summary>
    private const string headerUnitFormat = "{0} ({1})";

#region 列見出し

    /// <summary>
    /// Gets the header texts of the shown columns, in the order of the focused setup's
    /// descriptors, which is also the order of the cells ChainedListDataView writes after the
    /// index cell. The "Index" column itself is added by the display.
    /// </summary>
    /// <returns>one header per shown column; empty when no setup is focused</returns>
    private string[] GetColumnHeadersString()
    {
      if ( analysisSetup == null )
      {
        return new string[0];
      }

      IDatumDescriptor[] descriptors = analysisSetup.Descriptors;
      string[] headers = new string[descriptors.Length];
      for ( int i = 0; i < descriptors.Length; i++ )
      {
        headers[i] = GetColumnHeaderString( descriptors[i] );
      }

      return headers;
    }

    /// <summary>
    /// The header is the column name; the unit is added only when the unit style puts units in
    /// the header row, and only for a column that has a unit.
    /// </summary>
    private string GetColumnHeaderString( IDatumDescriptor descriptor )
    {
      if ( descriptor == null )
      {
        return String.Empty;
      }

      if ( !unitDisplayStyle.Equals( ListDisplayUnitDisplayStyle.OnHeader ) )
      {
        return descriptor.Name;
      }

      string unit = GetColumnUnitString( descriptor );
      return ( unit.Length == 0 ) ? descriptor.Name
        : String.Format( headerUnitFormat, descriptor.Name, unit );
    }

    /// <summary>
    /// A shown column may name its datum without a unit; then the unit of the data column of the
    /// same name is used, as the cells take theirs from the data columns.
    /// </summary>
    private string GetColumnUnitString( IDatumDescriptor descriptor )
    {
      string unit = ( descriptor.Unit == null ) ? String.Empty : descriptor.Unit.ToString();
      if ( unit.Length > 0 )
      {
        return unit;
      }

      IDatumDescriptorSet sink = analysisSetup.SinkDescriptors;
      int index = ( sink == null ) ? -1 : sink.IndexOf( descriptor );
      if ( index < 0 || sink[index].Unit == null )
      {
        return String.Empty;
      }

      return sink[index].Unit.ToString();
    }
#endregion
  }
}
