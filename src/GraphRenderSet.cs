/*
 * Holds one graph's render sets and renderables and builds them so that the marker, cursor and
 * both line sets share text entries owned by the text set. Draw area, preview preferences,
 * imitation and disposal are forwarded to the members, and StackedRenders flattens them into one
 * ordered IRender array. Callers set the draw area through SetDrawAreaInformer and read the array
 * for drawing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using IAgMPreviewPreferenceSuite=Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IPreviewPreferenceSuite;
using IAgMGraphAnalysisSetup=Agilent.BELDEREX.Analysis.Methods.ServiceInterface.IGraphAnalysisSetup;
using Agilent.BELDEREX.Scripting.Operation;

namespace Agilent.BELDEREX.Analysis.Operation{
  /// <summary>
  /// Graph RenderSets.
  /// </summary>
  public class GraphRenderSet:IDisposable{
    private PlotRenderSetCollection plots;
    private TextRenderSet texts;
    private PlaneRenderSet plane;
    private MarkerRenderSet marker;
    private CursorRenderSet cursor;
    private LineRenderSet line1;
    private LineRenderSet line2;
    private LegendRenderSet legend;
    private RenderableMultiAnnotation annotations;
    private RenderableMultiPointer pointers;
    private RenderableRect rect;

    /// <summary>
    /// Constructor.
    /// </summary>
    public GraphRenderSet(){
      this.plots                   =new PlotRenderSetCollection();
      this.texts                  =new TextRenderSet();
      this.plane                   =new PlaneRenderSet();
      // The marker and cursor take entries from texts, so texts must be created before them; moved
      // below, these calls would read a null field and throw.
      this.marker                  =new MarkerRenderSet(texts.Marker);
      this.cursor                  =new CursorRenderSet(texts.Cursor);
      // Both line sets get the very same text entries, and texts.Cursor also goes to the cursor
      // set, so the cursor and both lines write into shared text objects.
      this.line1                   =new LineRenderSet(texts.LeftGradLabel,texts.LeftGrad,texts.LeftIntcpLabel,texts.LeftIntcp,
                                                      texts.RightGradLabel,texts.RightGrad,texts.RightIntcpLabel,texts.RightIntcp,
                                                      texts.BottomIntcpLabel,texts.BottomIntcp,texts.Cursor);
      this.line2                  =new LineRenderSet(texts.LeftGradLabel,texts.LeftGrad,texts.LeftIntcpLabel,texts.LeftIntcp,
                                                     texts.RightGradLabel,texts.RightGrad,texts.RightIntcpLabel,texts.RightIntcp,
                                                     texts.BottomIntcpLabel,texts.BottomIntcp,texts.Cursor);
      this.legend                  =new LegendRenderSet();
      this.annotations             =new RenderableMultiAnnotation();
      this.pointers                =new RenderableMultiPointer();
      this.rect                    =new RenderableRect();
      // Among the members built here, the rectangle is the only one whose visibility is set, and
      // it starts visible.
      rect.Visible=true;
    }

    /// <summary>
    /// Releases all of the resources.
    /// </summary>
    public void Dispose(){
      plots.Dispose();
      texts.Dispose();
      plane.Dispose();
      marker.Dispose();
      cursor.Dispose();
      line1.Dispose();
      line2.Dispose();
      legend.Dispose();
      rect.Dispose();
    }

    /// <summary>
    /// Sets a draw area.
    /// </summary>
    /// <param name="drawArea">A draw area.</param>
    public void SetDrawAreaInformer(IDrawAreaInformer drawArea){
      plots.DrawArea=drawArea;
      texts.DrawArea=drawArea;
      plane.DrawArea=drawArea;
      marker.DrawArea=drawArea;
      cursor.DrawArea=drawArea;
      line1.DrawArea=drawArea;
      line2.DrawArea=drawArea;
      legend.DrawArea=drawArea;
      annotations.DrawArea=drawArea;
      pointers.DrawArea=drawArea;
      rect.DrawArea=drawArea;
    }

    /// <summary>
    /// Degrades preferences regarding to each annotation visibility and so on.
    /// </summary>
    /// <param name="preferences">Preview preferences.</param>
    /// <param name="graphSetup">Setup of the graph.</param>
    public void ApplyPreviewPreferences(IAgMPreviewPreferenceSuite preferences,IAgMGraphAnalysisSetup graphSetup){
      Throw.ForNullArgs(preferences,graphSetup);
      // A disabled setup leaves every member unchanged; annotations, pointers and the rectangle
      // take no preferences in either case.
      if(graphSetup.Enabled){
        plots.ApplyPreviewPreferences(preferences,graphSetup);
        texts.ApplyPreviewPreferences(preferences,graphSetup);
        plane.ApplyPreviewPreferences(preferences,graphSetup);
        marker.ApplyPreviewPreferences(preferences,graphSetup);
        cursor.ApplyPreviewPreferences(preferences,graphSetup);
        // The trailing index tells each line set which line it stands for: 0 for line1 here and 1
        // for line2 below.
        line1.ApplyPreviewPreferences(preferences,graphSetup,0);
        line2.ApplyPreviewPreferences(preferences,graphSetup,1);
        legend.ApplyPreviewPreferences(preferences,graphSetup);
      }
    }

    /// <summary>
    /// Gets the stacked render set.
    /// </summary>
    public IRender[] StackedRenders{
      get{
        // The append order is the order of the returned array, from the plane first to the
        // pointers last, so moving a line changes which renders come before others.
        ArrayList list=new ArrayList();
        list.AddRange(plane.OwnRenders);
        list.AddRange(legend.OwnRenders);
        list.AddRange(texts.OwnRenders);
        // Single renderables are wrapped in one-element arrays so they join the same flat list as
        // the render sets' OwnRenders.
        list.AddRange(new IRender[]{rect});
        list.AddRange(plots.OwnRenders);
        list.AddRange(line1.OwnRenders);
        list.AddRange(line2.OwnRenders);
        list.AddRange(marker.OwnRenders);
        list.AddRange(cursor.OwnRenders);
        list.AddRange(new IRender[]{annotations});
        list.AddRange(new IRender[]{pointers});
        // Passing typeof(IRender) makes ToArray build a typed IRender[]; the plain overload
        // returns object[], and this cast would throw. A new array is built on every get.
        return((IRender[])(list.ToArray(typeof(IRender))));
      }
    }

    /// <summary>
    /// Data plots.
    /// </summary>
    public PlotRenderSetCollection Plots{
      get{
        return(plots);
      }
    }

    /// <summary>
    /// The plane.
    /// </summary>
    public PlaneRenderSet Plane{
      get{
        return(plane);
      }
    }

    /// <summary>
    /// The marker.
    /// </summary>
    public MarkerRenderSet Marker{
      get{
        return(marker);
      }
    }

    /// <summary>
    /// The cursor.
    /// </summary>
    public CursorRenderSet Cursor{
      get{
        return(cursor);
      }
    }

    /// <summary>
    /// First line.
    /// </summary>
    public LineRenderSet Line1{
      get{
        return(line1);
      }
    }

    /// <summary>
    /// Second line.
    /// </summary>
    public LineRenderSet Line2{
      get{
        return(line2);
      }
    }

    /// <summary>
    /// Text.
    /// </summary>
    public TextRenderSet Texts{
      get{
        return(texts);
      }
    }

    /// <summary>
    /// Legend.
    /// </summary>
    public LegendRenderSet Legend{
      get{
        return(legend);
      }
    }

    /// <summary>
    /// Annotation.
    /// </summary>
    public RenderableMultiAnnotation Annotations{
      get{
        return(annotations);
      }
    }

    /// <summary>
    /// Pointer.
    /// </summary>
    public RenderableMultiPointer Pointers{
      get{
        return(pointers);
      }
    }

    /// <summary>
    /// Rectangle.
    /// </summary>
    public RenderableRect Rect{
      get{
        return(rect);
      }
    }

    /// <summary>
    /// Imitate the render set.
    /// </summary>
    public void Imitate(GraphRenderSet org){
      // Copies state from org member by member for the render sets and the rectangle; annotations
      // and pointers keep their own state.
      Throw.ForNull(org);
      plots.Imitate(org.plots);
      texts.Imitate(org.texts);
      plane.Imitate(org.plane);
      marker.Imitate(org.marker);
      cursor.Imitate(org.cursor);
      line1.Imitate(org.line1);
      line2.Imitate(org.Line2);
      legend.Imitate(org.legend);
      rect.Imitate(org.rect);
    }
    
    /// <summary>
    /// Gets the text set.
    /// </summary>
    public RenderableTextGroup[] GetRenderableTextSet(){
      // Left and right groups each gather the gradient and intercept texts and their labels from
      // one side, the same four entries that both line sets hold.
      RenderableTextGroup leftText=new RenderableTextGroup(new RenderableText[]{
        texts.LeftIntcp,
        texts.LeftGrad,
        texts.LeftGradLabel,
        texts.LeftIntcpLabel
      });
      RenderableTextGroup rightText=new RenderableTextGroup(new RenderableText[]{
        texts.RightIntcp,
        texts.RightGrad,
        texts.RightGradLabel,
        texts.RightIntcpLabel
      });
      // Both groups get the same numbers and differ only in the horizontal direction: Right for
      // the left group and Left for the right group, with Down for both.
      leftText.SetAutoMoveIndicators(new AutoMoveIndicator[]{
        new AutoMoveIndicator(AutoMoveIndicator.MoveDirection.Down,.020f,.2f),
        new AutoMoveIndicator(AutoMoveIndicator.MoveDirection.Right,.02f,.1f)
      });
      rightText.SetAutoMoveIndicators(new AutoMoveIndicator[]{
        new AutoMoveIndicator(AutoMoveIndicator.MoveDirection.Down,.020f,.2f),
        new AutoMoveIndicator(AutoMoveIndicator.MoveDirection.Left,.02f,.1f)
      });
      // The result always has two groups, left first and right second.
      List<RenderableTextGroup> set=new List<RenderableTextGroup>(new RenderableTextGroup[]{
        leftText,
        rightText
      });
      return(set.ToArray());
    }
  }
}
