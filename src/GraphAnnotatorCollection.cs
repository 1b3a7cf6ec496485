/*
 * Indexes graph annotators two ways, by their service and by their renderer, in two hashtables
 * kept in step so an annotator can be found from either side. Enumeration and Count both read the
 * service table.
 */
using System;
using System.Collections;

using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
using Agilent.BELDEREX.GuiModels;

namespace Agilent.BELDEREX.Analysis.Operation
{
    public class GraphAnnotatorCollection : IEnumerable, IDisposable
    {
        readonly IDictionary serviceIndexer;
        readonly IDictionary rendererIndexer;

        public GraphAnnotatorCollection()
        {
            serviceIndexer = new Hashtable();
            rendererIndexer = new Hashtable();
        }

        public GraphAnnotator this[IPointAnnotation service]
        {
            get { return (GraphAnnotator)serviceIndexer[service]; }
        }

        public GraphAnnotator this[RenderableMultiAnnotation.AnnotationEntry renderer]
        {
            get { return (GraphAnnotator)rendererIndexer[renderer]; }
        }

        #region IEnumerable Members
        public IEnumerator GetEnumerator()
        {
            return serviceIndexer.Values.GetEnumerator();
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Disposes every annotator before emptying both tables; Clear, unlike this, empties them
        /// without disposing anything.
        /// </summary>
        public void Dispose()
        {
            foreach (GraphAnnotator item in serviceIndexer.Values)
            {
                item.Dispose();
            }

            serviceIndexer.Clear();
            rendererIndexer.Clear();
        }
        #endregion

        #region Operation Methods
        /// <summary>
        /// Indexer assignment replaces an entry with the same key rather than throwing, so adding
        /// the same annotator twice leaves one entry.
        /// </summary>
        public void Add(GraphAnnotator item)
        {
            Throw.ForNull(item);

            serviceIndexer[item.Service] = item;
            rendererIndexer[item.Renderer] = item;
        }

        /// <summary>
        /// Removing an annotator that is not present leaves both tables unchanged.
        /// </summary>
        public void Remove(GraphAnnotator item)
        {
            Throw.ForNull(item);

            serviceIndexer.Remove(item.Service);
            rendererIndexer.Remove(item.Renderer);
        }

        public void Clear()
        {
            serviceIndexer.Clear();
            rendererIndexer.Clear();
        }
        #endregion

        public int Count { get { return serviceIndexer.Count; } }
    }
}
