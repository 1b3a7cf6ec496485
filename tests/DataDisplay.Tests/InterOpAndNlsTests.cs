/*
 * Checks the reference counts that MultiAutoRefHolder and AutoRef keep on AutoReferable objects,
 * that SyncEvent raises Asserted once the signal is set and then sets the syncer, and that two
 * exceptions carry their arguments in their messages.
 */
using System;
using System.Threading;
using Agilent.BELDEREX.Analysis.Methods;
using Agilent.BELDEREX.InterOpModels;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>The reference holders, the completion signal and the user messages the module rests on.</summary>
	public class InterOpAndNlsTests
	{
		/// <summary>
		/// Empty subclasses, so holders and referables can be created.
		/// </summary>
		private class Holder : MultiAutoRefHolder
		{
		}

		private class Referable : AutoReferable
		{
		}

		[Fact]
		public void HoldersReleaseWhatTheyHoldExactlyOnce()
		{
			Referable a = new Referable(), b = new Referable();
			Holder holder = new Holder();
			holder.AddAutoRef(a);
			holder.AddAutoRef(a);
			// Two adds of a and then the renewal leave a with a single reference.
			holder.RenewAutoRefs(b, a);
			Assert.Equal(1, a.ReferenceCount);

			// A second Dispose is expected not to release again, so both counts end at 0.
			holder.Dispose();
			holder.Dispose();

			Assert.Equal(0, a.ReferenceCount);
			Assert.Equal(0, b.ReferenceCount);
			using (new AutoRef(a))
			{
				Assert.Equal(1, a.ReferenceCount);
			}
			Assert.Equal(0, a.ReferenceCount);
		}

		[Fact]
		public void SyncEventRaisesAssertedWhenTheSignalIsSetAndThenSetsTheSyncer()
		{
			using (AutoResetEvent signal = new AutoResetEvent(false))
			using (ManualResetEvent syncer = new ManualResetEvent(false))
			using (SyncEvent sync = new SyncEvent(signal, syncer))
			{
				int asserted = 0;
				sync.Asserted += delegate { Interlocked.Increment(ref asserted); };

				signal.Set();

				// Waits up to five seconds for the syncer, which is set after Asserted has run.
				Assert.True(syncer.WaitOne(5000));
				Assert.Equal(1, asserted);
			}
		}

		[Fact]
		public void AnExceptionShownToTheUserCarriesItsArguments()
		{
			Assert.Contains("16", new TooManyDataDisplayException(16).Message);
			Assert.Contains("between 4 and 72", new Agilent.BELDEREX.Analysis.Methods.ServiceInterface.FontSizeOutOfRangeException(4, 72).Message);
		}
	}
}
