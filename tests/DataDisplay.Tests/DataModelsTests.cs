/*
 * Exercises the data types the display reads: qualified doubles and their text forms, descriptor
 * lookup by name, unions of data bands, and a named data stream read curve by curve. Each test
 * builds its values inline and asserts on the results.
 */
using Agilent.BELDEREX.DataModels;
using Xunit;

namespace Agilent.BELDEREX.Analysis.Operation.Tests
{
	/// <summary>The qualified values, descriptors, data bands and the data stream as the display uses them.</summary>
	public class DataModelsTests
	{
		[Fact]
		public void QualifiedValuesAreWrittenToTheirResolutionOrDigits()
		{
			// A resolution of 0.001 gives three decimals, so 1.25 is written "1.250".
			Assert.Equal("1.250", new QualifiedDouble(1.25, int.MaxValue, 0.001, new ValidValidityQualifier()).ToString());
			// Three digits with no resolution keep three significant digits, so 0.0012345 becomes
			// "0.00123".
			Assert.Equal("0.00123", new QualifiedDouble(0.0012345, 3, 0, new ValidValidityQualifier()).ToString());
			Assert.Equal("1.23m", UnitPrefixConverter.ConvertToEngineeringString(new QualifiedDouble(0.0012345, 3, 0, null)));
			// In micro units, a resolution of 1e-8 is 0.01u, hence the two decimals in "-2.50u".
			Assert.Equal("-2.50u", UnitPrefixConverter.ConvertToString(new QualifiedDouble(-2.5e-6, int.MaxValue, 1e-8, null)));
			Assert.Equal("1.2345E-3", DecimalConverter.ConvertToScientificString(0.0012345, 5, 0));

			QualifiedDouble invalid = new QualifiedDouble(double.NaN, 3, 0, new InvalidValidityQualifier());
			Assert.False(invalid.Validity.Valid);
			Assert.NotEqual(string.Empty, invalid.Validity.Description);
			Assert.Equal("NaN", invalid.ToString());
		}

		[Fact]
		public void DescriptorsAreFoundByName()
		{
			DatumDescriptorSet columns = new DatumDescriptorSet();
			columns.Add(new DatumDescriptor("Vg", new PhysicalUnit("V")));
			columns.Add(new DatumDescriptor("Id", new PhysicalUnit("A")));

			Assert.Equal(1, columns.IndexOf(new Descriptor("Id")));
			Assert.Equal(-1, columns.IndexOf(new Descriptor("Ig")));
			Assert.Equal(string.Empty, PhysicalUnit.None.ToString());
		}

		[Fact]
		public void DataBandsUniteAndKeepTheirPositivePart()
		{
			DataBandSet a = DataBandSet.Empty, b = DataBandSet.Empty;
			a.Include(-3);
			// NaN leaves the band unchanged; the union below still has -3 and 2 as its bounds.
			a.Include(double.NaN);
			b.Include(0.5);
			b.Include(2);

			DataBandSet u = DataBandSet.Union(a, DataBandSet.Union(DataBandSet.Empty, b));

			Assert.Equal(-3, u.Min);
			Assert.Equal(2, u.Max);
			// PositiveMin skips -3 and takes the 0.5 from b.
			Assert.Equal(0.5, u.PositiveMin);
			Assert.True(DataBandSet.Empty.IsEmpty);
		}

		[Fact]
		public void StreamIsReadCurveByCurveAndPagedUntilNull()
		{
			DatumDescriptorSet columns = new DatumDescriptorSet();
			columns.Add(new DatumDescriptor("X", PhysicalUnit.None));
			NamedDataStream stream = new NamedDataStream("s", columns);
			stream.Append(Rows(1, 2), false);
			// The true marks the end of a curve: the first Read returns rows 1, 2 and 3, and the
			// second returns 4 and 5.
			stream.Append(Rows(3), true);
			stream.Append(Rows(4, 5), false);

			Assert.Equal(3, stream.Read().Length);
			Assert.True(stream.Partitioning);
			Assert.Equal(2, stream.Read().Length);
			Assert.False(stream.Partitioning);
			// Past the last curve, Read returns null.
			Assert.Null(stream.Read());
			Assert.False(stream.Sealed);

			stream.Seal();
			// After sealing, Reset rewinds reading to the first curve.
			stream.Reset();
			Assert.Equal(3, stream.Read().Length);
			Assert.Equal(3, stream.PartitionSize);
			// GetData(3, 10) starts at row index 3 and returns the two rows left; starting at 5,
			// past the last row, gives null.
			Assert.Equal(new[] { 4.0, 5.0 }, System.Array.ConvertAll(stream.GetData(3, 10), r => r[0].Value));
			Assert.Null(stream.GetData(5, 10));
		}

		private static IQualifiedDouble[][] Rows(params double[] values)
		{
			return System.Array.ConvertAll(values, v => new IQualifiedDouble[] { new QualifiedDouble(v) });
		}
	}
}
