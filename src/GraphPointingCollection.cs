using System.Collections;
using System;

namespace Agilent.BELDEREX.Analysis.Operation{
  /// <summary>
  /// GUI side object for managing graph pointers.
  /// The pointers are corresponding to IPointer.
  /// </summary>
  public class GraphPointingCollection:IEnumerable,IDisposable{
    /// <summary>
    /// Four tables map the service and each renderer to the same item, so a hit on any renderer
    /// finds its pointer; the tables must change together.
    /// </summary>
    private Hashtable serviceIndexer;
    private Hashtable pointerRendererIndexer;
    private Hashtable descriptionRendererIndexer;
    private Hashtable indicatorRendererIndexer;

    /// <summary>
    /// Constructor.
    /// </summary>
    public GraphPointingCollection(){
      this.serviceIndexer=new Hashtable();
      this.pointerRendererIndexer=new Hashtable();
      this.descriptionRendererIndexer=new Hashtable();
      this.indicatorRendererIndexer=new Hashtable();
    }

    /// <summary>
    /// Gets GraphPointing related to IPointer.
    /// </summary>
    public GraphPointing this[Analysis.Methods.ServiceInterface.IPointer service]{
      get{
        // A missing key gives null, not an exception, because Hashtable returns null.
        return((GraphPointing)serviceIndexer[service]);
      }
    }

    /// <summary>
    /// Gets GraphPointing related to PointerRenderer.
    /// </summary>
    public GraphPointing this[RenderablePointerEntry entry]{
      get{
        return((GraphPointing)pointerRendererIndexer[entry]);
      }
    }

    /// <summary>
    /// Gets GraphPointing related to DescriptionRenderer.
    /// </summary>
    public GraphPointing this[RenderablePointDescriptionEntry entry]{
      get{
        return((GraphPointing)descriptionRendererIndexer[entry]);
      }
    }

    /// <summary>
    /// Gets GraphPointing related to IndicatorRenderer.
    /// </summary>
    public GraphPointing this[RenderablePointIndicatorEntry entry]{
      get{
        return((GraphPointing)indicatorRendererIndexer[entry]);
      }
    }
 
    #region "IEnumerable"
    /// <summary>
    /// Gets the enumerator.
    /// </summary>
    /// <returns>The enumerator.</returns>
    public IEnumerator GetEnumerator(){
      // Enumeration order follows the hash table and is not insertion order.
      return(serviceIndexer.Values.GetEnumerator());
    }
    #endregion

    #region "IDisposable"
    /// <summary>
    /// Releases all of the resources.
    /// </summary>
    public void Dispose(){
      // Items are disposed only here; Clear and Remove drop references without disposing.
      foreach(GraphPointing item in serviceIndexer.Values){
        item.Dispose();
      }
      serviceIndexer.Clear();
      pointerRendererIndexer.Clear();
      descriptionRendererIndexer.Clear();
      indicatorRendererIndexer.Clear();
    }
    #endregion

    #region "Methods"
    /// <summary>
    /// Adds a GraphPointing.
    /// </summary>
    public void Add(GraphPointing item){
      Throw.ForNull(item);
      // Re-adding with the same service replaces the earlier entry, but the old item's renderer
      // keys stay in the other tables.
      serviceIndexer[item.Service]=item;
      pointerRendererIndexer[item.PointerRenderer]=item;
      descriptionRendererIndexer[item.DescriptionRenderer]=item;
      indicatorRendererIndexer[item.IndicatorRenderer]=item;
    }

    /// <summary>
    /// Removes a GraphPointing.
    /// </summary>
    public void Remove(GraphPointing item){
      Throw.ForNull(item);
      // Keys are taken from the item itself, so an item whose renderers differ from those stored
      // leaves stale entries.
      serviceIndexer.Remove(item.Service);
      pointerRendererIndexer.Remove(item.PointerRenderer);
      descriptionRendererIndexer.Remove(item.DescriptionRenderer);
      indicatorRendererIndexer.Remove(item.IndicatorRenderer);
    }

    /// <summary>
    /// Removes all items.
    /// </summary>
    public void Clear(){
      serviceIndexer.Clear();
      pointerRendererIndexer.Clear();
      descriptionRendererIndexer.Clear();
      indicatorRendererIndexer.Clear();
    }
    #endregion

    /// <summary>
    /// Returns the number of items.
    /// </summary>
    public int Count{
      get{
        return(serviceIndexer.Count);
      }
    }
  }
}
