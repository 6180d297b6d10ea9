/*
 * Arbitrary-length signed integers kept as decimal digits, used for every value the calculator
 * window computes. Digits sit in an int array with the ones digit first, size counts the digits in
 * use, and negativ holds the sign apart, so most operators work on magnitudes and set the sign at
 * the end. Comparison, addition and subtraction go digit by digit with carry or borrow;
 * multiplication sums shifted single-digit products from umnodnozn and umn10; division and modulo
 * search for the quotient with steps halved by del2; ^ squares repeatedly. Results are trimmed of
 * leading zeros, which the comparisons rely on.
 */
using System;
using System.Linq;

namespace cflculator
{
    /// <summary>
    /// Value type: copies share the digit array, so the arithmetic operators that produce new
    /// digits give their result a freshly allocated array.
    /// </summary>
    public struct number
    {
        /// <summary>
        /// Callback for error text and caption; MainWindow.Message matches it, and constants pass
        /// null, which the ?.Invoke calls allow for.
        /// </summary>
        public delegate void message(string a, string b);
        private message mes;
        private int[] data;
        /// <summary>
        /// Digits in use; data can be longer when the constructor trimmed leading zeros, and index
        /// size - 1 holds the most significant digit.
        /// </summary>
        private int size;
        private Boolean negativ;
        public int Size { get { return size; } }
        public number(Boolean zn ,int[] nums,message mess)
        {
            negativ = zn;
            size = nums.Length;
            // The constructor reverses the caller's array in place, so data holds the least
            // significant digit at index 0; callers pass digits most significant first. Leading
            // zeros, as in a typed 05, are left out of size, as the comparisons need.
            Array.Reverse(nums);
            while (size > 1 && nums[size - 1] == 0) size--;
            data = nums;
            mes = mess;
        }
        public int this[int index]
        {
            // Reads outside 0..size-1 give 0 and writes there are ignored; carry steps at index -1
            // and the trimming loops that reach sw = -1 depend on this.
            get { if (index < size  && index >= 0)       return data[index];  else  return 0;  }
            set {  if (index < size && index >= 0) data[index] = value;  }
        }
        /// <summary>
        /// Same signs compare by digit count, then from the most significant digit down; with both
        /// negative the outcome is reversed, and a negative is below any non-negative. Equal values
        /// give false.
        /// </summary>
        public static Boolean operator >(number a ,number b)
        {
            if (a.negativ == false && b.negativ == false)
            {
                if      (a.size > b.size) return true;
                else if (a.size < b.size) return false;
                else
                {
                    for (int i = a.size - 1; i >= 0; i--)
                    {
                        if (a[i] > b[i])
                        {
                            return true;
                        }
                        if (a[i] != b[i]) return false;
                    }
                    return false;
                }
            }
            else if (a.negativ == true && b.negativ == true)
            {
                if (a.size > b.size) return false;
                else if (a.size < b.size) return true;
                else
                {
                    for (int i = a.size - 1; i >= 0; i--)
                    {
                        if (a[i] < b[i])
                        {
                            return true;
                        }
                        if (a[i] != b[i]) return false;
                    }
                    return false;
                }
            }
            else if (a.negativ == true && b.negativ == false)
            {
                return false;
            }
            else return true;
        }
        /// <summary>
        /// Mirror of &gt;, with the outcomes reversed; equal values give false.
        /// </summary>
        public static Boolean operator <(number a, number b)
        {
            if (a.negativ == false && b.negativ == false)
            {
                if (a.size > b.size) return false;
                else if (a.size < b.size) return true;
                else
                {
                    for (int i = a.size - 1; i >= 0; i--)
                    {
                        if (a[i] < b[i])
                        {
                            return true;
                        }
                        if (a[i] != b[i]) return false;
                    }
                    return false;
                }
            }
            else if (a.negativ == true && b.negativ == true)
            {
                if (a.size > b.size) return true;
                else if (a.size < b.size) return false;
                else
                {
                    for (int i = a.size - 1; i >= 0; i--)
                    {
                        if (a[i] > b[i])
                        {
                            return true;
                        }
                        if (a[i] != b[i]) return false;
                    }
                    return false;
                }
            }
            else if (a.negativ == true && b.negativ == false)
            {
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Equal only when sign, digit count and each digit all match.
        /// </summary>
        public static Boolean operator ==(number a, number b)
        {
            if (a.negativ == b.negativ)  
            {
                if (a.size != b.size) return false; 
                else
                {
                    for (int i = a.size - 1; i >= 0; i--)
                    {
                        if (b[i] != a[i]) return false;
                    }
                    return true;
                }
            }
            else return false;
        }
        public static Boolean operator !=(number a, number b)
        {
            return !(a == b);
        }
        public static Boolean operator >=(number a, number b)
        {
            return a > b || a == b;
        }
        public static Boolean operator <=(number a, number b)
        {
            return a < b || a == b;
        }
        /// <summary>
        /// The struct is passed by value, so flipping the sign here leaves the caller's variable
        /// untouched while the returned copy shares the same digit array. Zero keeps its plain
        /// sign, so a typed -0 still equals zero.
        /// </summary>
        public static number operator -(number a)
        {
            if (a != constants.zero) a.negativ = !a.negativ;
            return a;
        }
        public static number operator +(number a)
        {
            return a;
        }
        /// <summary>
        /// ++ and -- return a new value one away; on a variable C# stores it back, which ^ relies
        /// on when it writes --b.
        /// </summary>
        public static number operator ++(number a)
        {
            return a + constants.one;
        }
        public static number operator --(number a)
        {
            return a - constants.one;
        }
        /// <summary>
        /// Ignores its own value: returns a copy of the argument with the sign cleared, called as
        /// x.abs(x).
        /// </summary>
        public  number abs(number a)
        {
            a.negativ = false;
            return a;
        }
        /// <summary>
        /// Same signs add magnitudes with carry. Example 95 + 7: d[0] = 12, then d[1] = 9 + 0 + 1 =
        /// 10 and d[0] = 2; the top digit 10 adds a place, giving 102.
        /// </summary>
        public static number operator+(number a,number b)
        {
            number d = new number();
            if (a.negativ == false && b.negativ == false || a.negativ == true && b.negativ == true)
            {
                if (a.negativ == true && b.negativ == true) d.negativ = true;
                if (a.negativ == false && b.negativ == false) d.negativ = false;
                d.size = Math.Max(a.size, b.size);
                d.data = new int[d.size];
                d[0] = a[0] + b[0];
                for (int i = 1; i < Math.Max(a.size, b.size); i++)
                {
                    d[i] = a[i] + b[i] + d[i - 1] / 10;
                    d[i-1] = d[i-1] % 10;
                }
                if (d[d.size - 1] / 10 != 0)
                {
                    d.size++;
                    Array.Resize(ref d.data, d.size);
                    d[d.size - 1] = d[d.size - 2] / 10;
                    d[d.size - 2] = d[d.size - 2] % 10;
                }
                // Trimming stops at sw = -1 because the indexer reads 0 there and sw >= 0 then
                // fails; an all-zero sum becomes constants.zero.
                int sw = d.size - 1;
                while (d[sw] == 0 && sw >= 0) sw--;
                if (sw + 1 != 0)
                {
                    if (d.size != sw + 1)
                    {
                        d.size = sw + 1;
                        Array.Resize(ref d.data, d.size);
                    }
                }
                else d = constants.zero;
            }
            // a + (-b) is computed as a - |b|.
            if (a.negativ == false && b.negativ == true) d = a - b.abs(b);
            if (a.negativ == true && b.negativ == false)
            {
                // (-a)+b is computed as b-|a|, so an equal pair gives a zero without a sign.
                d = b - a.abs(a);
            }
            // The result takes the left operand's callback.
            d.mes = a.mes;
            return d;
        }
        /// <summary>
        /// Digits are subtracted here only when both operands are non-negative; the other sign
        /// cases reduce to that or to a sum of magnitudes.
        /// </summary>
        public static number operator -(number a, number b)
        {
            number d = new number();
            if (a.negativ == false && b.negativ == false) 
            {
                // Equal operands give a single zero digit; neither > nor < holds after this, so it
                // stays the result.
                if (a == b)
                {
                    d.size = 1;
                    d.data = new int[1];
                }
                int i;
                if (a > b)
                {
                    // Result length is the longer length, or for equal lengths the position of the
                    // highest differing digit plus one: 523 - 518 gives size 2, digits 5 then 0,
                    // trimmed to 5. Later writes past size are dropped by the indexer.
                    if (a.size != b.size) d.size = Math.Max(a.size, b.size);
                    if (a.size == b.size)
                    {
                        i = a.size - 1;
                        while (a[i] == b[i])
                            i--;
                        d.size = i + 1;
                    }
                    d.data = new int[d.size];
                    d[0] = a[0] - b[0];
                    for (i = 1; i < Math.Max(a.size, b.size); i++)
                    {
                        d[i] = a[i] - b[i];
                        // Borrow: a negative digit gains 10 and the next higher digit loses one.
                        if (d[i-1] < 0)
                        {
                            d[i - 1] = d[i - 1] + 10;
                            d[i] = d[i] - 1;
                        }
                    }
                    i = d.size - 1;
                    while (d[i] == 0 && i >= 0) i--;
                    if (i + 1 != 0)
                    {
                        if (d.size != i + 1)
                        {
                            d.size = i + 1;
                            Array.Resize(ref d.data, d.size);
                        }
                    }
                    else d = constants.zero;
                }
                // a < b computes b - a and marks it negative.
                if (a < b)
                {
                    if (a.size != b.size) d.size = Math.Max(a.size, b.size);
                    if (a.size == b.size)
                    {
                        i = a.size - 1;
                        while (a[i] == b[i])
                            i--;
                        d.size = i + 1;
                    }
                    d.data = new int[d.size];
                    d[0] = b[0] - a[0];
                    for (i = 1; i < Math.Max(a.size, b.size); i++)
                    {
                        d[i] = b[i] - a[i];
                        if (d[i - 1] < 0)
                        {
                            d[i - 1] = d[i - 1] + 10;
                            d[i] = d[i] - 1;
                        }
                    }
                    i = d.size - 1;
                    d.negativ = true;
                    while (d[i] == 0 && i >= 0) i--;
                    if (i + 1 != 0)
                    {
                        if (d.size != i + 1)
                        {
                            d.size = i + 1;
                            Array.Resize(ref d.data, d.size);
                        }
                    }
                    else d = constants.zero;
                }
            }
            // (-a) - (-b) is |b| - |a|, (-a) - b is -(|a| + |b|), and a - (-b) is |a| + |b|.
            if (a.negativ == true && b.negativ == true) d = b.abs(b) - a.abs(a);
            if (a.negativ == true && b.negativ == false)
            {
                d = a.abs(a) + b.abs(b);
                d.negativ = true;
            }
            if (a.negativ == false && b.negativ == true) d = a.abs(a) + b.abs(b);
            d.mes = a.mes;
            return d;
        }
        /// <summary>
        /// Long multiplication: each digit of the shorter operand scales |a| through umnodnozn,
        /// umn10 shifts the product by that digit's position, and the running sum starts from a
        /// default number whose size 0 reads as zero. Example 47 * 23: 141 + 940 = 1081. The sign
        /// is negative when exactly one operand is.
        /// </summary>
        public static number operator*(number a,number b)
        {
            number d = new number();
            if (a.size >= b.size)
            {
                for (int i = 0; i < b.size; i++)
                {
                    d = d + a.umn10(a.abs(a.umnodnozn(a,b[i])),i);
                }
                d.negativ = (a.negativ == false && b.negativ == true || a.negativ == true && b.negativ == false);
                int sw = d.size - 1;
                while (d[sw] == 0 && sw >= 0) sw--;
                if (sw + 1 != 0)
                {
                    if (d.size != sw + 1)
                    {
                        d.size = sw + 1;
                        Array.Resize(ref d.data, d.size);
                    }
                }
                else d = constants.zero;
                d.mes = a.mes;

            }
            else d = b * a;
            return d;
        }
        /// <summary>
        /// Division of magnitudes that drops the remainder, with the sign applied at the end, so
        /// -17 / 5 gives -3; when |b| is larger than |a| the result is 0.
        /// </summary>
        public static number operator /(number a, number b)
        {
            number d = new number();
            if (b.abs(b) > a.abs(a))
            {
                d = constants.zero;
                d.mes = a.mes;
                return d;
            }
            else
            {
                if (b == constants.zero)
                {
                    a.mes?.Invoke("Математическая ошибка, деление на ноль.", "Ошибка");
                    // Division by zero shows the message through the callback and then throws, so
                    // the caller can go on.
                    throw new DivideByZeroException();
                }
                // Quotient search: e starts at 5·10^(a.size - b.size) and moves down or up by f,
                // which halves each step but not below 1, until g = |a| - e·|b| lies strictly
                // between -|b| and |b|.
                number e = new number(false, new int[] { 5 },a.mes);
                int sw = a.size - b.size;
                e = e.umn10(e, sw);
                number f = e.del2(e);
                number g = a.abs(a) - e * b.abs(b);
                while (g.abs(g) >= b.abs(b))
                {
                    if (g < constants.zero)
                    {
                        e = e - f;
                        f = f.Max(f.del2(f), constants.one);
                    }
                    else
                    {
                        e = e + f;
                        f = f.Max(f.del2(f), constants.one);
                    }
                    g = a.abs(a) - e * b.abs(b);
                }
                // A negative g means e is one too large. Example 17 / 5: e runs 50, 25, 13, 7, 4
                // and g ends at -3, so the quotient is 3.
                if (g >= constants.zero) d = e; else
                    d = e - constants.one;
                sw = d.size - 1;
                while (d[sw] == 0 && sw >= 0) sw--;
                if (sw + 1 != 0)
                {
                    if (d.size != sw + 1)
                    {
                        d.size = sw + 1;
                        Array.Resize(ref d.data, d.size);
                    }
                }
                else d = constants.zero;
                d.negativ = (a.negativ == false && b.negativ == true || a.negativ == true && b.negativ == false);
                d.mes = a.mes;
                return d;
            }
        }
        /// <summary>
        /// Uses the same search as /. When |b| is larger than |a|, a is returned with its sign;
        /// otherwise the result is the non-negative remainder of |a| by |b|, so -17 % 5 gives 2.
        /// </summary>
        public static number operator %(number a,number b)
        {
            number d = new number();
            if (b.abs(b) > a.abs(a))
            {
                return a;
            }
            else
            {
                if (b == constants.zero)
                {
                    a.mes?.Invoke("Математическая ошибка, деление на ноль.", "Ошибка");
                    throw new DivideByZeroException();
                }
                number e = new number(false, new int[] { 5 }, a.mes);
                int sw = a.size - b.size;
                e = e.umn10(e, sw);
                number f = e.del2(e);
                number g = a.abs(a) - e * b.abs(b);
                while (g.abs(g) >= b.abs(b))
                {
                    if (g < constants.zero)
                    {
                        e = e - f;
                        f = f.Max(f.del2(f), constants.one);
                    }
                    else
                    {
                        e = e + f;
                        f = f.Max(f.del2(f), constants.one);
                    }
                    g = a.abs(a) - e * b.abs(b);
                }
                // A g in (-|b|, 0) is raised by |b|: for 17 % 5 the search ends at g = -3, giving
                // 2.
                if (g >= constants.zero) d = g;
                else d = g + b.abs(b);
                sw = d.size - 1;
                while (d[sw] == 0 && sw >= 0) sw--;
                if (sw + 1 != 0)
                {
                    if (d.size != sw + 1)
                    {
                        d.size = sw + 1;
                        Array.Resize(ref d.data, d.size);
                    }
                }
                else d = constants.zero;
                d.mes = a.mes;
                return d;
            }
        }
        /// <summary>
        /// Multiplies a by a single digit f with carry; a.size + 1 places hold the final carry.
        /// Example 47 * 3: 21, then 12 + 2 = 14, then 1, giving 141. f = 0 gives one zero digit.
        /// </summary>
        private number umnodnozn(number a, int f)
        {
            number d = new number();
            if (f != 0)
            {
                d.size = a.size + 1;
                d.data = new int[d.size];
                d.negativ = (a.negativ == false && f < 0 || a.negativ == true && f > 0);
                for (int i = 0; i < d.size; i++)
                {
                    // At i = 0 the indexer reads d[-1] as 0 and ignores the write to it, so the
                    // first step needs no special case.
                    d[i] = a[i] * f + d[i - 1] / 10;
                    d[i-1] = d[i-1] % 10;
                }
                if (d[d.size - 1] / 10 > 0)
                {
                    d.size++;
                    Array.Resize(ref d.data, d.size);
                    d[d.size - 1] = d[d.size - 2] / 10;
                    d[d.size - 2] = d[d.size - 2] % 10;
                }
                int sw = d.size - 1;
                while (d[sw] == 0 && sw >= 0) sw--;
                if (sw + 1 != 0)
                {
                    if (d.size != sw + 1)
                    {
                        d.size = sw + 1;
                        Array.Resize(ref d.data, d.size);
                    }
                }
                else d = constants.zero;
            }
            else
            {
                d.size = 1;
                d.data = new int[1];
            }
            d.mes = a.mes;
            return d;
        }
        /// <summary>
        /// Multiplies by 10^kol by moving each digit kol places up and zero-filling the low places;
        /// kol = 0 returns a itself.
        /// </summary>
        private number umn10(number a, int kol)
        {
            if (kol == 0) return a;
            else
            {
                number d = new number();
                d.size = a.size + kol;
                d.data = new int[d.size];
                d.negativ = a.negativ;
                for (int i = 0; i < a.size; i++)
                {
                    d[i + kol] = a[i];
                }
                for (int i = 0; i < kol; i++)
                {
                    d[i] = 0;
                }
                d.mes = a.mes;
                return d;
            }
        }
        /// <summary>
        /// Halves the magnitude, rounding down, by long division from the top digit: a digit whose
        /// next higher digit is odd takes an extra 10 before halving. Example 50: 5 gives 2, then 0
        /// under an odd 5 gives 5, so 25. Values below 2 give zero, and the result carries no sign.
        /// </summary>
        private number del2(number a)
        {
            number d = new number();
            if (a.abs(a) >= new number(false, new int[] { 2 }, a.mes))
            {
                d.size = a.size;
                d.data = new int[d.size];
                for (int i = a.size - 1; i >= 0; i--)
                {
                    if (a[i + 1] % 2 == 1) d[i] = (a[i] + 10) / 2; else d[i] = a[i] / 2;
                }
                int sw = d.size - 1;
                while (d[sw] == 0 && sw >= 0) sw--;
                if (sw + 1 != 0)
                {
                    if (d.size != sw + 1)
                    {
                        d.size = sw + 1;
                        Array.Resize(ref d.data, d.size);
                    }
                }
                else d = constants.zero;
            }
            else
            {
                d = constants.zero;
            }
            d.mes = a.mes;
            return d;
        }
        /// <summary>
        /// Exponentiation by squaring on the exponent's last digit: odd b gives a · a^(b-1), even b
        /// gives (a^(b/2))². Example 2^5 = 2 · 2^4, 2^4 = (2^2)², 2^2 = (2^1)², giving 32.
        /// </summary>
        public static number operator ^(number a, number b)
        {
            if (b == constants.zero) return constants.one;
            else if (b == constants.one) return +a;
            else if (b[0] % 2 == 1)
            {
                number c = --b;
                number sw = a ^ c;
                return a * sw;
            }
            else if (b[0] % 2 == 0)
            {
                number c = b.del2(b);
                number sw= a^c;
                return sw * sw;
            }
            else return new number();
        }
        /// <summary>
        /// size, not data.Length, bounds the loop, so leading zeros trimmed by the constructor are
        /// not printed.
        /// </summary>
        public override string ToString()
        {
            string forout = "";
            if (negativ) forout = forout + "-";
            for (int i = size - 1; i >= 0; i--) forout = forout + data[i].ToString();
            return forout;
        }
        /// <summary>
        /// Prints the top digit, then a point, at most 39 further digits cut off without rounding,
        /// and E+ with size - 1; a 21-digit value shows its first digit, a point, the other 20
        /// digits and E+20.
        /// </summary>
        public string ToStringExp()
        {
            string forout = "";
            if (negativ) forout = forout + "-";
            for (int i = size - 1; i >= Math.Max(size - 1, 0); i--) forout = forout + data[i].ToString();
            if (size > 1)
            {
                forout = forout + ".";
                for (int i = size - 2; i >= Math.Max(size - 40, 0); i--) forout = forout + data[i].ToString();
                forout = forout + "E+" + (size - 1).ToString();
            }
            return forout;
        }
        /// <summary>
        /// Larger of two values by &gt;=; the quotient search uses it to keep its step f at least
        /// one.
        /// </summary>
        public number Max(number a, number b)
        {
            if (a >= b) return a;
            else return b;
        }
        public number  MIn(number a, number b)
        {
            if (a <= b) return a;
            else return b;
        }
    }
    
}
