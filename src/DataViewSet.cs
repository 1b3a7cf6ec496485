/*
 * Groups the graph, list and scalar views that a reader writes to, so they are passed around and
 * disposed together.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    public class DataViewSet
    {
        private IGraphDataView graph;
        private IListDataView list;
        private IScalarDataView scalar;

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public DataViewSet(IGraphDataView argGraph, IListDataView argList, IScalarDataView argScalar)
        {
            // All three views are handed to Throw.ForNullArgs before anything is stored.
            object[] args = new object[] { argGraph, argList, argScalar };
            Throw.ForNullArgs(args);
            this.graph = argGraph;
            this.list = argList;
            this.scalar = argScalar;
        }

        /// <summary>
        /// Destroys the instance.
        /// </summary>
        public void Dispose()
        {
            // Each view is disposed once and its field cleared, so a second Dispose does nothing
            // and the properties return null afterwards.
            if (this.graph != null)
            {
                this.graph.Dispose();
                this.graph = null;
            }
            if (this.list != null)
            {
                this.list.Dispose();
                this.list = null;
            }
            if (this.scalar != null)
            {
                this.scalar.Dispose();
                this.scalar = null;
            }
        }

        public IGraphDataView Graph =>
            this.graph;

        public IListDataView List =>
            this.list;

        public IScalarDataView Scalar =>
            this.scalar;
    }
}
