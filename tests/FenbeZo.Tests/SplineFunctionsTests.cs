using System;
using System.IO;
using ExcelStandIn;
using FenbeZo;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace FenbeZo.Tests
{
    /// <summary>
    /// The worksheet functions as the spreadsheet calls them: X in A1:A5, Y in B1:B5, new x's in C1:C3.
    /// </summary>
    public class SplineFunctionsTests
    {
        /// <summary>
        /// Rows of X, Y and new x: (1,2,2.5), (2,3,1.5), (3,5,3.5), (4,4,4.5), (5,6), so C1:C3
        /// holds 2.5, 1.5 and 3.5.
        /// </summary>
        private const string Data = "1\t2\t2.5\n2\t3\t1.5\n3\t5\t3.5\n4\t4\t4.5\n5\t6";

        /// <summary>
        /// D1 holds the formula on C1, E1 the same on C1:C3; returns D1 and E1:E3.
        /// </summary>
        private static object[] Calc(string function, string xRange = "A1:A5", string yRange = "B1:B5")
        {
            string row1 = string.Format("\t=" + function + "({0},{1},C1)\t=" + function + "({0},{1},C1:C3)", xRange, yRange);
            // The two formulas go in after 2.5 in the first row, landing in D1 and E1; the range
            // formula fills E1:E3.
            var sheet = new Excel.Worksheet(Data.Replace("\t2.5\n", "\t2.5" + row1 + "\n"));
            new Host(typeof(SplineFunctions).Assembly, new Excel.Application(new Excel.Workbook(sheet)));
            return new[] { sheet.Cells[1, 4].Value2, sheet.Cells[1, 5].Value2, sheet.Cells[2, 5].Value2, sheet.Cells[3, 5].Value2 };
        }

        [Fact]
        public void Linear_Interp_IsStraightBetweenPoints()
        {
            // 2.5 lies between (2,3) and (3,5), giving 4; 1.5 between (1,2) and (2,3), giving 2.5;
            // 3.5 between (3,5) and (4,4), giving 4.5.
            Assert.Equal(new object[] { 4.0, 4.0, 2.5, 4.5 }, Calc("Linear_Interp"));
        }

        [Fact]
        public void Cubic_Spline_IsNaturalSpline()
        {
            object[] r = Calc("Cubic_Spline");
            Assert.Equal(4.227679, (double)r[0], 6);
            Assert.Equal(r[0], r[1]);
            Assert.Equal(2.299107, (double)r[2], 6);
        }

        [Fact]
        public void Bessel_Spline_UsesParabolaSlopes()
        {
            // slopes 0.5, 1.5, 0.5 at x = 1, 2, 3: Hermite midpoints 2.5 - 1/8 and 4 + 1/8
            Assert.Equal(new object[] { 4.125, 4.125, 2.375, 4.5 }, Calc("Bessel_Spline"));
        }

        [Fact]
        public void OneWay_Spline_DoesNotOvershoot()
        {
            object[] r = Calc("OneWay_Spline");
            Assert.Equal(r[0], r[1]);
            // Each value stays within the Y's of its two neighbouring points: 3 to 5 at 2.5, 2 to
            // 3 at 1.5, 4 to 5 at 3.5.
            Assert.InRange((double)r[0], 3.0, 5.0);
            Assert.InRange((double)r[2], 2.0, 3.0);
            Assert.InRange((double)r[3], 4.0, 5.0);
        }

        [Fact]
        public void LibraryErrors_ShowTheirText()
        {
            // Four X's against five Y's; for the range form the message fills every cell, as the
            // E3 check shows.
            Assert.Equal("The number of X data points and Y data points do not match!", Calc("Cubic_Spline", "A1:A4")[0]);
            Assert.StartsWith("The number of X", (string)Calc("Bessel_Spline", "A1:A4")[3]);
            // Two points fall short of the three unique ones the one-way spline needs, and one
            // point short of the two linear interpolation needs.
            Assert.StartsWith("There are less than 3 unique", (string)Calc("OneWay_Spline", "A1:A2", "B1:B2")[1]);
            Assert.StartsWith("There are less than 2 unique", (string)Calc("Linear_Interp", "A1", "B1")[0]);
        }

        [Fact]
        public void MissingLibrary_GivesItsMessage()
        {
            // FenbeZo.dll without SRS1CS.dll beside it, in a domain of its own
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            foreach (string f in new[] { "FenbeZo.dll", "ExcelStandIn.exe", "FenbeZo.Tests.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(dir, f));
            // The new domain loads assemblies from the copy folder, where the library is absent.
            AppDomain domain = AppDomain.CreateDomain("NoLibrary", null, new AppDomainSetup { ApplicationBase = dir });
            try
            {
                // DoCallBack runs the static method in the other domain; its result comes back
                // through that domain's data slot.
                domain.DoCallBack(CallWrapper);
                Assert.Equal("File missing (" + Path.Combine(dir, "SRS1CS.sdl") + ").  Try reinstalling software.", domain.GetData("error"));
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        private static void CallWrapper()
        {
            SRS1CSWrapper.Cubic_Spline(new[] { 1.0, 2.0 }, new[] { 1.0, 2.0 }, 1.5, out VarResult r);
            AppDomain.CurrentDomain.SetData("error", r.Error);
        }
    }
}
