/*
 * Streams rows from an INamedDataStream into a graph, list and scalar view set, then replaces the
 * rows added along the way with the stream's full contents once reading ends. Start polls the
 * stream until it is sealed or Abort is called. It appends each batch to the views under
 * flushMutex, so InterruptFlush callbacks never run during an append, and runs a scale callback
 * after each batch and once more at the end. seekMutex keeps Start and Dispose from overlapping,
 * while the idling event tells WaitForCompletion and the Stream setter whether a read is running.
 */
namespace Agilent.BELDEREX.Analysis.Operation
{
    using Agilent.BELDEREX.Analysis.Methods.ServiceInterface;
    using Agilent.BELDEREX.DataModels;
    using Agilent.BELDEREX.InterOpModels;
    using System;
    using System.Collections;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    public class DataReader : SingleAutoRefHolder, IDisplayController
    {
        /// <summary>
        /// Shared set of null views; ViewSet and Dispose fall back to it, so viewSet is never null
        /// and Start can call the views without checks.
        /// </summary>
        private readonly static DataViewSet nullDataViewSet = new DataViewSet(new NullGraphDataView(), new NullListDataView(), new NullScalarDataView());
        /// <summary>
        /// Total number of values per GetData request; it is divided by the column count to get
        /// rows, e.g. 1024 / 4 descriptors = 256 rows per request.
        /// </summary>
        private const int transferUnit = 0x400;
        private INamedDataStream stream;
        /// <summary>
        /// Held for the whole of Start; Dispose takes it too, so handles are not closed while a
        /// read runs.
        /// </summary>
        private Mutex seekMutex;
        /// <summary>
        /// Serializes view updates in Start and FinishDisplayData with callers of InterruptFlush.
        /// </summary>
        private Mutex flushMutex;
        private DataViewSet viewSet;
        /// <summary>
        /// Set by Abort and Dispose from other threads and polled by the Start loop; volatile so
        /// the loop sees the change.
        /// </summary>
        private volatile bool aborting;
        private bool disposed;
        /// <summary>
        /// Signalled while no Start is running; reset when a read begins and set again at its very
        /// end.
        /// </summary>
        private ManualResetEvent idling;
        /// <summary>
        /// How long Start sleeps between polls when an unsealed stream has no new data.
        /// </summary>
        private TimeSpan refreshInterval;

        private event EventHandler seekStart;

        private event EventHandler seeking;

        private event EventHandler seekFinishing;

        private event EventHandler seekFinished;

        /// <summary>
        /// Called after every batch with one lastScaled variable that lives for the whole read
        /// loop, so the callback can record when it last rescaled.
        /// </summary>
        private TimedGraphDataViewMethod optimizeScale;

        /// <summary>
        /// Called once, after the complete data has been loaded into the views.
        /// </summary>
        private GraphDataViewMethod optimizeScaleFinally;

        /// <summary>
        /// Plain event with no default handler, so Start checks it for null before raising it;
        /// Dispose clears it.
        /// </summary>
        public event Action ReadFinished;

        public DataReader()
        {
            this.stream = null;
            this.seekMutex = new Mutex();
            this.flushMutex = new Mutex();
            this.viewSet = nullDataViewSet;
            this.aborting = false;
            // Created signalled, so WaitForCompletion returns at once and the Stream setter
            // accepts a value before any read.
            this.idling = new ManualResetEvent(true);
            this.refreshInterval = DataDisplay.DefaultRefreshInterval;
            // Each event field starts with a no-op Fallback handler, so the On* methods can invoke
            // it without a null check.
            this.seekStart = new EventHandler(DataReader.Fallback);
            this.seeking = new EventHandler(DataReader.Fallback);
            this.seekFinishing = new EventHandler(DataReader.Fallback);
            this.seekFinished = new EventHandler(DataReader.Fallback);
            this.optimizeScale = new TimedGraphDataViewMethod(DataReader.Fallback);
            this.optimizeScaleFinally = new GraphDataViewMethod(DataReader.Fallback);
            this.CallState = ReaderCallState.Unknown;
        }

        /// <summary>
        /// Deliver DataReader instance which refers to INamedDataStream
        /// of specified view set.
        /// </summary>
        /// <param name="stream">Relating INamedDataStream instance</param>
        /// <param name="viewSet">Referring DataViewSet instance</param>
        public static DataReader Create(INamedDataStream stream, DataViewSet viewSet)
        {
            // The initializer runs the Stream and ViewSet setters; Stream is accepted because
            // idling is still signalled, and a null view set becomes the shared null set.
            return new DataReader {
                Stream = stream,
                ViewSet = viewSet
            };
        }

        /// <summary>
        /// Destroys the instance.
        /// Called by Dispose method.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Set before taking seekMutex, so a running Start leaves its read loop and releases
            // the mutex instead of keeping disposal waiting.
            this.aborting = true;
            // The reader is disposed by its display and again by the coordinator's view list; the
            // handles are closed only the first time.
            if (disposing && !this.disposed)
            {
                this.disposed = true;
                // Wait until a running Start has left before its handles are closed.
                this.seekMutex.WaitOne();
                this.seekMutex.ReleaseMutex();
                // The views are swapped for the null set here, not disposed.
                this.viewSet = nullDataViewSet;
                this.idling.Close();
                this.seekMutex.Close();
                this.flushMutex.Close();
                this.stream = null;
                this.ReadFinished = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// No-op handlers used as defaults for the four seek events and the two scale callbacks.
        /// </summary>
        private static void Fallback(object sender, EventArgs e)
        {
        }

        private static void Fallback(IGraphDataView dataView, ref DateTime lastScaled)
        {
        }

        private static void Fallback(IGraphDataView dataView)
        {
        }

        /// <summary>
        /// Pulls the whole stream in blocks of transferUnit values and joins them into one row
        /// array. Returns null when there are no descriptors, and an empty array when the first
        /// request already returns null.
        /// </summary>
        private static IQualifiedDouble[][] GetData(INamedDataStream stream)
        {
            int count = stream.Descriptors.Count;
            if (count == 0)
            {
                return null;
            }
            ArrayList list = new ArrayList();
            int rowsPerTransfer = transferUnit / count;
            int length = 0;
            while (true)
            {
                // Each request starts at the running row total, so it continues where the previous
                // block ended; a null result marks the end of the data.
                IQualifiedDouble[][] chunk = stream.GetData(length, rowsPerTransfer);
                if (chunk == null)
                {
                    // Example: blocks of 256, 256 and 100 rows give length 612, and the loop below
                    // copies them to indexes 0–255, 256–511 and 512–611 in that order.
                    IQualifiedDouble[][] qualifieds = new IQualifiedDouble[length][];
                    int chunkIndex = 0;
                    int index = 0;
                    while (true)
                    {
                        if (chunkIndex >= list.Count)
                        {
                            return qualifieds;
                        }
                        IQualifiedDouble[][] array = (IQualifiedDouble[][]) list[chunkIndex];
                        Array.Copy(array, 0, qualifieds, index, array.Length);
                        index += array.Length;
                        chunkIndex += 1;
                    }
                }
                list.Add(chunk);
                length += chunk.Length;
            }
        }

        /// <summary>
        /// Runs flushMethod while holding flushMutex, so it never overlaps an append in Start or
        /// the reload in FinishDisplayData; it blocks until those have finished.
        /// </summary>
        public void InterruptFlush(FlushMethod flushMethod)
        {
            this.flushMutex.WaitOne();
            try
            {
                flushMethod();
            }
            finally
            {
                this.flushMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Raises SeekStart only; Start never raises it, so callers that want that event call this
        /// first.
        /// </summary>
        public void Preprocess()
        {
            this.OnSeekStart();
        }

        /// <summary>
        /// Blocks until the stream is sealed and drained or Abort is called. aborting is cleared on
        /// entry, so only an Abort issued after this point stops the loop.
        /// </summary>
        public void Start()
        {
            this.aborting = false;
            this.seekMutex.WaitOne();
            try
            {
                try
                {
                    try
                    {
                        // Reset inside the try, so the finally below always sets it again, even if
                        // the stream is missing or reading throws.
                        this.idling.Reset();
                        if ((this.stream != null) && (this.stream.Descriptors.Count > 0))
                        {
                            this.OnSeeking();
                            this.viewSet.Graph.Clear();
                            this.viewSet.List.Clear();
                            // A stream that is already sealed skips the polling loop; its contents
                            // are loaded all at once by FinishDisplayData in the finally block.
                            if (!this.stream.Sealed)
                            {
                                this.viewSet.Graph.Tracing = true;
                                this.viewSet.List.Tracing = true;
                                DateTime lastScaled = DateTime.Now;
                                this.stream.Reset();
                                while (!this.aborting)
                                {
                                    IQualifiedDouble[][] data = this.stream.Read();
                                    if (data != null)
                                    {
                                        this.flushMutex.WaitOne();
                                        try
                                        {
                                            this.viewSet.Graph.AddDataRange(data);
                                            this.viewSet.List.AddDataRange(data);
                                            if (this.stream.Partitioning)
                                            {
                                                this.viewSet.Graph.BreakPlot();
                                            }
                                        }
                                        finally
                                        {
                                            this.flushMutex.ReleaseMutex();
                                        }
                                        // Called outside flushMutex, so a slow rescale does not
                                        // hold up InterruptFlush callers.
                                        this.optimizeScale(this.viewSet.Graph, ref lastScaled);
                                    }
                                    else
                                    {
                                        // No new data: stop only once the stream is sealed;
                                        // otherwise wait refreshInterval and poll again.
                                        if (this.stream.Sealed)
                                        {
                                            break;
                                        }
                                        Thread.Sleep(this.refreshInterval);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // This block runs after an abort, a sealed or missing stream, or an
                        // exception, and shows the wait cursor while the full data is reloaded.
                        Cursor current = Cursor.Current;
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            this.viewSet.Graph.Tracing = false;
                            this.viewSet.List.Tracing = false;
                            this.OnSeekFinishing();
                            // Replaces the rows appended batch by batch with the complete stream
                            // contents and updates the scalar view.
                            this.FinishDisplayData();
                            this.optimizeScaleFinally(this.viewSet.Graph);
                            if (this.ReadFinished != null)
                            {
                                this.ReadFinished();
                            }
                        }
                        finally
                        {
                            try
                            {
                                // The nested finally blocks make SeekFinished, the cursor restore
                                // and idling.Set run even if a handler or the reload throws.
                                this.OnSeekFinished();
                            }
                            finally
                            {
                                Cursor.Current = current;
                                // Releases WaitForCompletion callers and lets the Stream setter
                                // accept a new stream again.
                                this.idling.Set();
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any exception from reading, handlers or callbacks is appended with a
                    // timestamp to DataReader.err in the temp folder and not rethrown, so Start
                    // returns normally.
                    using (StreamWriter writer = new StreamWriter(Path.Combine(Path.GetTempPath(), "DataReader.err"), true))
                    {
                        writer.WriteLine(DateTime.Now);
                        writer.WriteLine(exception);
                        writer.WriteLine();
                    }
                }
            }
            finally
            {
                this.seekMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Takes flushMutex so InterruptFlush callers wait during the reload. Graph and list get
        /// data only when the stream has descriptors, but the scalar view collects and displays in
        /// every case, even with a null stream.
        /// </summary>
        private void FinishDisplayData()
        {
            this.flushMutex.WaitOne();
            try
            {
                if ((this.stream != null) && (this.stream.Descriptors.Count > 0))
                {
                    IQualifiedDouble[][] data = GetData(this.stream);
                    if (data != null)
                    {
                        this.viewSet.Graph.SetData(data);
                        this.viewSet.List.SetData(data);
                    }
                }
                this.viewSet.Scalar.CollectData();
                this.viewSet.Scalar.DisplayData();
            }
            finally
            {
                this.flushMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Only sets the flag; the loop checks it before each Read, so a batch in progress still
        /// finishes. WaitForCompletion waits for the actual end.
        /// </summary>
        public void Abort()
        {
            this.aborting = true;
        }

        public bool WaitForCompletion()
        {
            return this.idling.WaitOne();
        }

        /// <summary>
        /// Returns false if the read is still running when the timeout expires.
        /// </summary>
        public bool WaitForCompletion(TimeSpan timeout)
        {
            return this.idling.WaitOne(timeout, false);
        }

        public event EventHandler SeekStart
        {
            add
            {
                this.seekStart += value;
            }
            remove
            {
                this.seekStart -= value;
            }
        }

        private void OnSeekStart()
        {
            this.seekStart(this, EventArgs.Empty);
        }

        public event EventHandler Seeking
        {
            add
            {
                this.seeking += value;
            }
            remove
            {
                this.seeking -= value;
            }
        }

        private void OnSeeking()
        {
            this.seeking(this, EventArgs.Empty);
        }

        public event EventHandler SeekFinishing
        {
            add
            {
                this.seekFinishing += value;
            }
            remove
            {
                this.seekFinishing -= value;
            }
        }

        private void OnSeekFinishing()
        {
            this.seekFinishing(this, EventArgs.Empty);
        }

        public event EventHandler SeekFinished
        {
            add
            {
                this.seekFinished += value;
            }
            remove
            {
                this.seekFinished -= value;
            }
        }

        private void OnSeekFinished()
        {
            this.seekFinished(this, EventArgs.Empty);
        }

        /// <summary>
        /// Null restores the no-op Fallback, so Start can call the field unconditionally.
        /// </summary>
        public void SetScaleOptimizeMethod(TimedGraphDataViewMethod method)
        {
            this.optimizeScale = (method != null) ? method : new TimedGraphDataViewMethod(DataReader.Fallback);
        }

        public void SetFinalScaleOptimizeMethod(GraphDataViewMethod method)
        {
            this.optimizeScaleFinally = (method != null) ? method : new GraphDataViewMethod(DataReader.Fallback);
        }

        public enum ReaderCallState
        {
            Unknown,
            OnMeasurement,
            OnResultRecall
        }

        public delegate void GraphDataViewMethod(IGraphDataView dataView);

        public delegate void TimedGraphDataViewMethod(IGraphDataView dataView, ref DateTime lastScaled);

        /// <summary>
        /// Initialized to Unknown and not read anywhere in this class.
        /// </summary>
        public ReaderCallState CallState { get; set; }

        /// <summary>
        /// How the viewer refreshed.
        /// </summary>
        public TimeSpan RefreshInterval
        {
            get
            {
                return this.refreshInterval;
            }
            set
            {
                this.refreshInterval = value;
            }
        }

        /// <summary>
        /// Obtains or changes the instance referred to by the associated viewer.
        /// </summary>
        public INamedDataStream Stream
        {
            get
            {
                return this.stream;
            }
            set
            {
                // The new stream is accepted only if no read is running, waiting at most 100 ms;
                // otherwise the assignment is ignored and the old stream stays.
                if (this.idling.WaitOne(100, false))
                {
                    base.RenewAutoRef(this.stream = value);
                }
            }
        }

        public DataViewSet ViewSet
        {
            get => 
                this.viewSet;
            set
            {
                // Null falls back to the shared null set.
                this.viewSet = (value != null) ? value : nullDataViewSet;
            }
        }
    }
}
