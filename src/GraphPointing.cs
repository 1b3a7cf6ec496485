using System;
using System.Drawing;
using IAgMPointer=Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IPointer;
using IAgMDouble=Agilent.BELDEREX.DataModels.IQualifiedDouble;
using IAgMAxis=Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IAxisSetup;
using IAgMPointerShape=Agilent.BELDEREX.Analysis.Methods.ServiceInterface.PointerShape;
using Agilent.BELDEREX.InterOpModels;

namespace Agilent.BELDEREX.Analysis.Operation{
  /// <summary>
  /// GUI side object of one pointer.
  /// </summary>
  public class GraphPointing : MultiAutoRefHolder{
    private delegate string FormattedDataTextGettingMethod(string label, IAgMDouble x, IAgMDouble y, IAgMAxis xAxis, IAgMAxis yAxis);
    private const int maxValueDigitsShort=6;
    private const int maxValueDigitsLong=11;
    private const string dataTextFormat="X={0:s} {1:s}  Y={2:s} {3:s}";
    private const string labeledDataTextFormat="{0:s} ( X={1:s} {2:s}  Y={3:s} {4:s} )";
    private const float descriptionFontSize=6;
    private const float labelFontSize=6;
    private FormattedDataTextGettingMethod getFormattedDataText;
    private IAgMPointer service;
    private IAgMAxis xAxis;
    private IAgMAxis yAxis;
    private RenderablePointerEntry pointerRenderer;
    private RenderablePointDescriptionEntry descriptionRenderer;
    private RenderablePointIndicatorEntry indicatorRenderer;
    private RenderablePointerLabelEntry labelRenderer;

    /// <summary>
    /// The X axis.
    /// </summary>
    public IAgMAxis XAxis{
      get{
        return(xAxis);
      }
    }

    /// <summary>
    /// The Y axis.
    /// </summary>
    public IAgMAxis YAxis{
      get{
        return(yAxis);
      }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public GraphPointing(IAgMPointer service,IAgMAxis xAxis,IAgMAxis yAxis):base(service,xAxis,yAxis){
      Throw.ForNullArgs(service,xAxis,yAxis);
      // Every description uses the labeled format with the short digit count; the unlabeled
      // formatter with the long digit count is never assigned.
      this.getFormattedDataText=new FormattedDataTextGettingMethod(GetLabeledFormattedDataText);
      this.service=service;
      this.xAxis=xAxis;
      this.yAxis=yAxis;
      IAgMDouble x,y;
      service.GetData(out x,out y);
      // Pointer and label sit at the data point in normalized axis space, while the description is
      // placed from its own stored real coordinates, so it stays where the user left it when the
      // data moves.
      this.pointerRenderer=new RenderablePointerEntry(service.Shape,new PointF((float)xAxis.Normalizer.Normalize(x.Value),(float)yAxis.Normalizer.Normalize(y.Value)),Color.Empty);
      this.descriptionRenderer=new RenderablePointDescriptionEntry(getFormattedDataText(service.Label,x,y,xAxis,yAxis),new PointF((float)xAxis.Normalizer.Normalize(service.Description.RealX),(float)yAxis.Normalizer.Normalize(service.Description.RealY)),Color.Empty,descriptionFontSize);
      // The initial visibility comes from the service, keeping the GUI in step with the stored
      // pointer state.
      descriptionRenderer.Visible=service.Description.Visible;
      // The indicator starts with empty end points and no color; nothing in this class moves it
      // later.
      this.indicatorRenderer=new RenderablePointIndicatorEntry(PointF.Empty,PointF.Empty,Color.Empty);
      // The label shares the pointer location; every method that moves the pointer also copies the
      // location to the label.
      this.labelRenderer=new RenderablePointerLabelEntry(service.Label,pointerRenderer.Location,Color.Empty,labelFontSize);
    }

    /// <summary>
    /// The service.
    /// </summary>
    public IAgMPointer Service{
      get{
        return service;
      }
    }

    /// <summary>
    /// The pointer renderer.
    /// </summary>
    public RenderablePointerEntry PointerRenderer{
      get{
        return pointerRenderer;
      }
    }

    /// <summary>
    /// The description renderer.
    /// </summary>
    public RenderablePointDescriptionEntry DescriptionRenderer{
      get{
        return descriptionRenderer;
      }
    }

    /// <summary>
    /// The indicator renderer.
    /// </summary>
    public RenderablePointIndicatorEntry IndicatorRenderer{
      get{
        return indicatorRenderer;
      }
    }

    /// <summary>
    /// The label renderer.
    /// </summary>
    public RenderablePointerLabelEntry LabelRenderer{
      get{
        return labelRenderer;
      }
    }

    /// <summary>
    /// Visibility of the description.
    /// </summary>
    public bool DescriptionVisible{
      get{
        return(GetDescriptionVisibility());
      }
      set{
        SetDescriptionVisibility(value);
      }
    }

    /// <summary>
    /// Moves the index of the pointer. If moved index is out of range of data, the index will be set to the nearest one.
    /// </summary>
    /// <param name="offsetIndex">The offset index.</param>
    public void MoveIndex(float offsetIndex){
      // The service clamps the index, so data is read back afterwards rather than computed from
      // the offset.
      service.MoveOffset(offsetIndex);
      IAgMDouble x,y;
      service.GetData(out x,out y);
      pointerRenderer.Location=new PointF((float)xAxis.Normalizer.Normalize(x.Value),(float)yAxis.Normalizer.Normalize(y.Value));
      // The description text follows the new data, but its location is left alone, so the
      // description does not travel with the pointer.
      descriptionRenderer.Text=getFormattedDataText(service.Label,x,y,xAxis,yAxis);
      labelRenderer.Location=pointerRenderer.Location;
    }

    /// <summary>
    /// Moves the index of the pointer. If set index is out of range of data, the index will be set to the nearest one.
    /// </summary>
    /// <param name="index">The index.</param>
    public void SetIndex(double index){
      // The service clamps out-of-range values, so the renderers are refreshed from the value it
      // actually holds.
      service.Index=index;
      IAgMDouble x,y;
      service.GetData(out x,out y);
      pointerRenderer.Location=new PointF((float)xAxis.Normalizer.Normalize(x.Value),(float)yAxis.Normalizer.Normalize(y.Value));
      descriptionRenderer.Text=getFormattedDataText(service.Label,x,y,xAxis,yAxis);
      labelRenderer.Location=pointerRenderer.Location;
    }

    /// <summary>
    /// Moves the location of the description.
    /// </summary>
    /// <param name="normalizedOffsetX">The normalized offset x.</param>
    /// <param name="normalizedOffsetY">The normalized offset y.</param>
    public void MoveDescription(float normalizedOffsetX,float normalizedOffsetY){
      // The offset is in normalized units; the new position is written back to the service in real
      // units so that UpdateLocation can restore it after an axis change.
      descriptionRenderer.Location=new PointF(descriptionRenderer.Location.X+normalizedOffsetX,descriptionRenderer.Location.Y+normalizedOffsetY);
      service.Description.RealX=xAxis.Normalizer.Denormalize(descriptionRenderer.Location.X);
      service.Description.RealY=yAxis.Normalizer.Denormalize(descriptionRenderer.Location.Y);
    }

    /// <summary>
    /// Adjusts the location of the description.
    /// </summary>
    public void AdjustDescription(){
      // Writes the current normalized position back in real units, for when the location changed
      // without a service update, such as after a rescale.
      service.Description.RealX=xAxis.Normalizer.Denormalize(descriptionRenderer.Location.X);
      service.Description.RealY=yAxis.Normalizer.Denormalize(descriptionRenderer.Location.Y);
    }

    /// <summary>
    /// Sets the shape of the pointer.
    /// </summary>
    /// <param name="value">The shape.</param>
    public void SetShape(IAgMPointerShape value){
      // The service and the renderer both hold the shape, so both are set to keep them in
      // agreement.
      service.Shape=value;
      pointerRenderer.Shape=value;
    }

    /// <summary>
    /// Gets the visibility of the description.
    /// </summary>
    /// <returns>flag</returns>
    public bool GetDescriptionVisibility(){
      return(descriptionRenderer.Visible);
    }

    /// <summary>
    /// Sets the visibility of the description.
    /// </summary>
    /// <param name="visible">flag</param>
    public void SetDescriptionVisibility(bool visible){
      // The service copy is what the constructor reads, so it must change together with the
      // renderer.
      service.Description.Visible=visible;
      descriptionRenderer.Visible=visible;
    }

    /// <summary>
    /// Updates the location of the renderers.
    /// </summary>
    public void UpdateLocation(){
      IAgMDouble x,y;
      service.GetData(out x,out y);
      pointerRenderer.Location=new PointF((float)xAxis.Normalizer.Normalize(x.Value),(float)yAxis.Normalizer.Normalize(y.Value));
      // Positions are recomputed from real values, so calling this after the axis normalizers
      // change keeps every renderer at the same data point.
      this.descriptionRenderer.Location=new PointF((float)xAxis.Normalizer.Normalize(service.Description.RealX),(float)yAxis.Normalizer.Normalize(service.Description.RealY));
      labelRenderer.Location=pointerRenderer.Location;
    }

    /// <summary>
    /// Gets validity.
    /// </summary>
    /// <param name="x">x data</param>
    /// <param name="y">y data</param>
    /// <returns>valid or not</returns>
    private static bool GetValidity(IAgMDouble x,IAgMDouble y){
      // A value is valid only when its validity flag is set and it is not NaN; both axes must
      // pass.
      return(x.Validity.Valid && !double.IsNaN(x.Value) && y.Validity.Valid && !double.IsNaN(y.Value));
    }

    /// <summary>
    /// Gets the formatted data text.
    /// </summary>
    /// <param name="label">pointer label</param>
    /// <param name="x">x data</param>
    /// <param name="y">y data</param>
    /// <param name="xAxis">x axis</param>
    /// <param name="yAxis">y axis</param>
    /// <returns>string</returns>
    private static string GetFormattedDataText(string label,IAgMDouble x,IAgMDouble y,IAgMAxis xAxis,IAgMAxis yAxis){
      // The label argument is not used in this format.
      return(string.Format(dataTextFormat,x.Validity.Description,Utility.GetFixedValueString(x,maxValueDigitsLong,xAxis.Descriptor.Unit),y.Validity.Description,Utility.GetFixedValueString(y,maxValueDigitsLong,yAxis.Descriptor.Unit)));
    }

    /// <summary>
    /// Gets the labeled formatted data text.
    /// </summary>
    /// <param name="label">pointer label</param>
    /// <param name="x">x data</param>
    /// <param name="y">y data</param>
    /// <param name="xAxis">x axis</param>
    /// <param name="yAxis">y axis</param>
    /// <returns>string</returns>
    private static string GetLabeledFormattedDataText(string label,IAgMDouble x,IAgMDouble y,IAgMAxis xAxis,IAgMAxis yAxis){
      // The label is placed ahead of the parenthesised values, for example "P1 ( X=... V  Y=... A
      // )".
      return(string.Format(labeledDataTextFormat,label,x.Validity.Description,Utility.GetFixedValueString(x,maxValueDigitsShort,xAxis.Descriptor.Unit),y.Validity.Description,Utility.GetFixedValueString(y,maxValueDigitsShort,yAxis.Descriptor.Unit)));
    }
  }
}
