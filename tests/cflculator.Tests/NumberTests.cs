/*
 * Checks the arithmetic, comparison and formatting operators of number against decimal strings.
 * Each test builds its operands through N, which turns a signed decimal string into a digit array
 * and applies unary minus for a leading sign. It then compares the result of ToString or
 * ToStringExp, or a boolean, with the expected value. The tests share no state and may run in any
 * order.
 */
using System;
using Xunit;

namespace cflculator.Tests
{
    /// <summary>
    /// The operations that the = button rests on, on numbers built as MainWindow builds them.
    /// </summary>
    public class NumberTests
    {
        /// <summary>
        /// Digits most significant first, as MainWindow parses them; a leading minus is folded in
        /// with unary minus, as Correction does.
        /// </summary>
        private static number N(string s)
        {
            // s must be non-empty, since s[0] is read first, and only a single leading minus is
            // treated as a sign.
            bool negativ = s[0] == '-';
            string digits = negativ ? s.Substring(1) : s;
            int[] lox = new int[digits.Length];
            // Each character minus '0' gives its digit value, so "95" becomes {9, 5}; non-digit
            // characters are not checked.
            for (int i = 0; i < digits.Length; i++) lox[i] = digits[i] - '0';
            number sa = new number(false, lox, null);
            // The sign is applied after construction, so "-12" builds 12 and then negates it.
            return negativ ? -sa : sa;
        }

        [Fact]
        public void AdditionCarriesAndFoldsSigns()
        {
            Assert.Equal("102", (N("95") + N("7")).ToString());
            Assert.Equal("2", (N("5") + N("-3")).ToString());
            Assert.Equal("-2", (N("-5") + N("3")).ToString());
            Assert.Equal("-12", (N("-5") + N("-7")).ToString());
            number sum = N("-5") + N("5");
            // -5 + 5 must equal zero and print as "0", not "-0".
            Assert.True(sum == constants.zero);
            Assert.Equal("0", sum.ToString());
        }

        [Fact]
        public void SubtractionBorrowsAndFoldsSigns()
        {
            Assert.Equal("1", (N("100") - N("99")).ToString());
            Assert.Equal("-2", (N("3") - N("5")).ToString());
            Assert.Equal("0", (N("42") - N("42")).ToString());
            Assert.Equal("8", (N("5") - N("-3")).ToString());
            Assert.Equal("-8", (N("-5") - N("3")).ToString());
            Assert.Equal("2", (N("-3") - N("-5")).ToString());
        }

        [Fact]
        public void MultiplicationSetsSignAndTrimsZero()
        {
            Assert.Equal("5535", (N("123") * N("45")).ToString());
            Assert.Equal("5535", (N("45") * N("123")).ToString());
            Assert.Equal("-36", (N("-12") * N("3")).ToString());
            Assert.Equal("36", (N("-12") * N("-3")).ToString());
            Assert.True(N("-5") * N("0") == constants.zero);
        }

        [Fact]
        public void DivisionTruncatesTowardZero()
        {
            // Division truncates toward zero: -7 / 2 gives -3, not -4, and 3 / -5 gives 0.
            Assert.Equal("3", (N("7") / N("2")).ToString());
            Assert.Equal("-3", (N("-7") / N("2")).ToString());
            Assert.Equal("1", (N("5") / N("5")).ToString());
            Assert.Equal("12345679", (N("111111111") / N("9")).ToString());
            Assert.Equal("0", (N("3") / N("-5")).ToString());
            Assert.Throws<DivideByZeroException>(() => N("7") / N("0"));
        }

        [Fact]
        public void ModuloIsOfMagnitudesUnlessDivisorIsLarger()
        {
            Assert.Equal("1", (N("7") % N("3")).ToString());
            // -7 % 3 gives 1, the remainder of the magnitudes, while -3 % 5 returns the dividend
            // -3 unchanged.
            Assert.Equal("1", (N("-7") % N("3")).ToString());
            Assert.Equal("0", (N("12") % N("4")).ToString());
            Assert.Equal("-3", (N("-3") % N("5")).ToString());
            Assert.Throws<DivideByZeroException>(() => N("7") % N("0"));
        }

        [Fact]
        public void PowerBySquaring()
        {
            // On number, ^ is exponentiation, not XOR: 2^10 is 1024, a negative base with an odd
            // exponent stays negative, and exponent 0 gives 1.
            Assert.Equal("1024", (N("2") ^ N("10")).ToString());
            Assert.Equal("-8", (N("-2") ^ N("3")).ToString());
            Assert.Equal("1", (N("7") ^ N("0")).ToString());
        }

        [Fact]
        public void ComparisonsBySignSizeAndDigits()
        {
            Assert.True(N("100") > N("99"));
            Assert.True(N("35") > N("34"));
            Assert.False(N("34") > N("34"));
            // Among negatives the larger magnitude is the smaller value, so -99 > -100.
            Assert.True(N("-99") > N("-100"));
            Assert.True(N("1") > N("-5"));
            Assert.True(N("-100") < N("-99"));
            Assert.True(N("-5") < N("1"));
            Assert.True(N("34") < N("35"));
            Assert.True(N("34") >= N("34"));
            Assert.True(N("34") <= N("34"));
            Assert.True(N("34") != N("-34"));
            Assert.True(N("34") != N("43"));
            // The leading zero in "05" must not make it compare above "9".
            Assert.True(N("05") < N("9"));
            Assert.True(N("-0") == constants.zero);
        }

        [Fact]
        public void ToStringExpCutsPast39Digits()
        {
            Assert.Equal("-12345", N("-12345").ToString());
            Assert.Equal("7", N("7").ToStringExp());
            Assert.Equal("-1.2345E+4", N("-12345").ToStringExp());
            string digits = "123456789012345678901234567890123456789012345";
            // The 45-digit input keeps 40 digits, one before the point and 39 after it, with
            // exponent 44, one less than the digit count.
            Assert.Equal("1.234567890123456789012345678901234567890E+44", N(digits).ToStringExp());
        }
    }
}
