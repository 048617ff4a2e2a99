using CoolStatGen.Utils;
using System.Data;
using Xunit;

namespace CoolStatGen.Tests
{
    public class CSVReaderTests
    {
        [Fact]
        public void ParsesQuotedFieldsLineEndsAndHeaders()
        {
            Assert.Equal(new object[] { "a,b", "say \"hi\"", "" }, "\"a,b\",\"say \"\"hi\"\"\",".ReadCSVLine());

            DataTable withHeader = "Name,Note\r\nAnn,\"x\ny\"\nBob,z\n".ReadCSVTable(true);
            Assert.Equal("Note", withHeader.Columns[1].ColumnName);
            Assert.Equal(2, withHeader.Rows.Count);
            Assert.Equal("x\ny", withHeader.Rows[0][1]);
            Assert.Equal("Bob", withHeader.Rows[1][0]);

            DataTable withoutHeader = "Name,Note\nAnn,x\n".ReadCSVTable(false);
            Assert.Equal(2, withoutHeader.Rows.Count);
            Assert.Equal("Name", withoutHeader.Rows[0][0]);
            Assert.Equal("Column2", withoutHeader.Columns[1].ColumnName);
        }
    }
}
