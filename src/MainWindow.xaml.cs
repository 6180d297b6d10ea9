/*
 * Runs a calculator window for whole-number expressions typed or clicked into the RunInput box.
 * Button handlers edit that text. The Calculate click handler checks that only digits and + - * /
 * % ^ appear, then turns the text into an array that alternates number values and operator chars.
 * Correction folds runs of signs and rejects bad layouts, and the by-reference Calculate overload
 * reduces the array by precedence. The single result goes to RunOutput, in plain digits up to 20
 * digits long and in exponent form beyond that.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace cflculator
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Scratch copy of the expression; each handler that edits it reloads it from RunInput.Text
        /// first and writes it back afterwards.
        /// </summary>
        string input = "";
        /// <summary>
        /// Last text written to RunOutput by the Calculate click handler.
        /// </summary>
        string output = "";
        /// <summary>
        /// Matches the number.message delegate and is handed to every number built while parsing,
        /// so arithmetic on those numbers can show division by zero in a message box.
        /// </summary>
        public void Message( string a, string b)
        {
            MessageBox.Show(a, b);
        }
        public MainWindow()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Removes the last character of the box text, so typed input is kept as in Add.
        /// </summary>
        private void Backspase(object sender, RoutedEventArgs e)
        {
            input = RunInput.Text;
            string forinput = "";
            // Copies every character but the last; on an empty box Length - 1 is -1, the loop
            // never runs and the text stays empty.
            for (int i = 0; i < input.Length - 1; i++)
                forinput = forinput + input[i];
            input = forinput;
            RunInput.Text = input;
        }
        private void EraseAll(object sender, RoutedEventArgs e)
        {
            input = "";
            RunInput.Text = input;
        }
        private void Dot_Click(object sender, RoutedEventArgs e)
        {
            // The decimal point is never added to the expression; only a notice is shown.
            MessageBox.Show("Сорян, пока только целые.");
        }
        private void Add(object sender, RoutedEventArgs e)
        {
            input = RunInput.Text;
            // Appends the Content of the clicked button, so each digit or operator button adds the
            // symbol it displays.
            input = input + ((Button)e.OriginalSource).Content;
            RunInput.Text = input;

        }
        /// <summary>
        /// Splits a nonempty string of digits and operator chars into an object array, in input
        /// order: each run of digits becomes a number and each operator stays a boxed char. A first
        /// pass counts the slots and a second fills them. For "12+-3" the array is 12, '+', '-', 3.
        /// </summary>
        private object[] ConvertionFromSToObj(string virazenie)
        {
            // Slot count: one for a leading operator, two for an operator right after a digit (the
            // number it ends plus itself), one for an operator after another operator, and one
            // more when the text ends in a digit.
            int sw = 0;
            if (virazenie[0] == '-' || virazenie[0] == '+' || virazenie[0] == '/' || virazenie[0] == '%' || virazenie[0] == '^' || virazenie[0] == '*') sw++;
            for (int i = 1; i < virazenie.Length; i++)
            {
                if(virazenie[i] == '-' || virazenie[i] == '+' || virazenie[i] == '/' || virazenie[i] == '%' || virazenie[i] == '^' || virazenie[i] == '*')
                {
                    if (virazenie[i - 1] >= '0' && virazenie[i - 1] <= '9') sw = sw + 2;
                    else sw++;
                }
            }

            if (virazenie[virazenie.Length - 1] >= '0' && virazenie[virazenie.Length - 1] <= '9') sw++;
            object[] mas = new object[sw];
            sw = 0;
            int[] digits;
            int count = 0;
            // The first element is either a number read up to the first non-digit or the first
            // char kept as an operator.
            if (virazenie[0] >= '0' && virazenie[0] <= '9')
            {
                while (count< virazenie.Length && virazenie[count] >= '0' && virazenie[count] <= '9') count++;
                digits = new int[count];
                for (int i = 0; i < count; i++) digits[i] = virazenie[i] - '0';
                mas[sw] = new number(false, digits, Message);
                sw++;
            }
            else
            {
                mas[sw] = virazenie[0];
                sw++;
                count++;
            }
            // Operators and digit runs are taken as they come; consecutive operators each get
            // their own slot, and folding them is left to Correction.
            while (count < virazenie.Length)
            {
                if (virazenie[count] == '-' || virazenie[count] == '+' || virazenie[count] == '/' || virazenie[count] == '%' || virazenie[count] == '^' || virazenie[count] == '*')
                {
                    mas[sw] = virazenie[count];
                    count++;
                    sw++;
                }
                else
                {
                    int count2 = 0;
                    while (count + count2 < virazenie.Length && virazenie[count + count2] >= '0' && virazenie[count + count2] <= '9') count2++;
                    digits = new int[count2];
                    for (int i = count; i < count + count2; i++)
                    {
                        digits[i - count] = virazenie[i] - '0';
                    }
                    mas[sw] = new number(false, digits, Message);
                    sw++;
                    count = count + count2;
                }
            }
            return mas;
        }

        /// <summary>
        /// Folds sign runs in place, then checks that the array starts and ends with a number and
        /// has no two operators side by side. Elements are removed with Array.Resize, which
        /// replaces the array, so mas is passed by ref and the caller sees the shorter one. Any bad
        /// layout shows one message per problem and then ends the whole process.
        /// </summary>
        private void Correction(ref object[] mas)
        {
            // A leading + or - is applied to the first number and then removed; a lone operator
            // is left for the error message below.
            if(mas[0] is char && mas.Length > 1 && mas[1] is number)
            {
                if ((char)mas[0] == '-' || (char)mas[0] == '+')
                {
                    // Example: '-', 7, '*', 2 becomes -7, '*', 2; the negated number moves to
                    // index 0 and the rest shifts left one place.
                    if ((char)mas[0] == '-') mas[0] = -(number)mas[1];
                    else mas[0] = (number)mas[1];
                    for (int i = 1; i < mas.Length - 1; i++) mas[i] = mas[i + 1];
                    Array.Resize(ref mas, mas.Length - 1);
                }
            }
            // Left-to-right pass over operator runs; after each removal, i-- makes the loop look
            // at the same slot again.
            for (int i = 0; i < mas.Length; i++)
            {
                if (mas[i] is char)
                {
                    if((char)mas[i] == '-' )
                    {
                        if(i-1>=0)
                        {
                            if(mas[i-1] is char)
                            {
                                // Two minuses make a plus: 5, '-', '-', 3 becomes 5, '+', 3.
                                if((char)mas[i-1] == '-')
                                {
                                    mas[i - 1] = '+';
                                    for (int j = i; j < mas.Length - 1; j++) mas[j] = mas[j + 1];
                                    Array.Resize(ref mas, mas.Length - 1);
                                    i--;
                                } else if((char)mas[i-1] == '+')
                                {
                                    // A plus followed by a minus becomes one minus.
                                    mas[i - 1] = '-';
                                    for (int j = i; j < mas.Length - 1; j++) mas[j] = mas[j + 1];
                                    Array.Resize(ref mas, mas.Length - 1);
                                    i--;
                                } else if(i + 1 < mas.Length)
                                {
                                    // After *, /, % or ^ a minus is folded into the next number:
                                    // 2, '*', '-', 3 becomes 2, '*', -3.
                                    if(mas[i+1] is number)
                                    {
                                        mas[i] = -(number)mas[i + 1];
                                        for (int j = i + 1; j<mas.Length-1; j++) mas[j] = mas[j + 1];
                                        Array.Resize(ref mas, mas.Length - 1);
                                        i--;
                                    }
                                }
                            }
                        }
                    }
                    // This also runs on the slot that i-- just stepped back to, so a '+' made from
                    // two minuses is checked in the same iteration: 2, '*', '-', '-', 3 ends as 2,
                    // '*', 3.
                    if ((char)mas[i] == '+')
                    {
                        if (i - 1 >= 0)
                        {
                            // A plus after another operator is dropped: 2, '*', '+', 3 becomes 2,
                            // '*', 3.
                            if (mas[i - 1] is char)
                            {
                                for(int j=i;j<mas.Length-1;j++)mas[j] = mas[j+1];
                                Array.Resize(ref mas, mas.Length - 1);
                                i--;
                            }
                        }
                        if( i + 1 < mas.Length)
                        {
                            // If the plus was removed above, the operator now at i stays.
                            if (mas[i + 1] is char && (char)mas[i] == '+')
                            {
                                // A plus before another operator is dropped as well, so 5, '+',
                                // '-', 3 becomes 5, '-', 3.
                                for (int j = i; j < mas.Length - 1; j++) mas[j] = mas[j + 1];
                                Array.Resize(ref mas, mas.Length - 1);
                                i--;
                            }
                        }
                    }
                }
            }
            // flag gathers all three checks, so every problem is reported before the process ends.
            bool flag = false;

            if (mas[0] is char)
            {
                MessageBox.Show("Введённое арифметическое выражение некорректно, в начале выражения стоит: " + mas[0].ToString() + ".", "Ошибка");
                flag = true;
            }
            for (int i = 1; i < mas.Length; i++)
            {
                if (mas[i] is char && mas[i-1] is char)
                {
                    MessageBox.Show("Введённое арифметическое выражение некорректно, два неупрощаемых знака арифметических операций стоят подряд: " + mas[i - 1].ToString()+ "и"+ mas[i].ToString() + ".", "Ошибка");
                    flag = true;
                }
            }
            if (mas[mas.Length - 1] is char)
            {
                MessageBox.Show("Введённое арифметическое выражение некорректно, в конце выражения стоит: " + mas[mas.Length - 1].ToString() + ".", "Ошибка");
                flag = true;
            }
            // Environment.Exit ends the application, not just this calculation, so nothing after
            // Correction runs when flag is set.
            if (flag) Environment.Exit(0);
        }


        /// <summary>
        /// Reduces the alternating array to one number in three passes by precedence: ^, then * /
        /// %, then + -. The ^ pass scans right to left, the others left to right; each writes the
        /// result over the left operand, shifting the tail two places left.
        /// </summary>
        private void Calculate(ref object[] mas)
        {
            // count is shared by the three passes; each pass counts its operators at odd indices
            // and brings count back to zero as it applies them.
            int count = 0;
            int sw = 0;
            // An array that alternates numbers and operators is down to one number after one round
            // of the three passes.
            while (mas.Length != 1)
            {
                for(int i=1; i<mas.Length-1;i++) if (mas[i] is char) if ((char)mas[i] == '^') count++;
                // sw is how many slots the pass frees, two per operator (the operator and its
                // right operand). For 2, '^', 3, '^', 2, count is 2 and sw is 4, and the array
                // ends as the single value 512.
                sw = count * 2;
                while (count != 0)
                {
                    // Because this scan runs right to left, 2^3^2 is read as 2^(3^2); the later
                    // passes run left to right, so a-b-c is (a-b)-c and a/b/c is (a/b)/c.
                    for (int i = mas.Length - 2; i >= 1; i--)
                    {
                        if (mas[i] is char)
                        {
                            if ((char)mas[i] == '^')
                            {
                                mas[i - 1] = (number)mas[i - 1] ^ (number)mas[i + 1];
                                for (int j = i; j < mas.Length - 2; j++) mas[j] = mas[j + 2];
                                count--;
                                i--;
                            }
                        }
                    }
                }
                // The shrink is done once per pass, after every shift; the stale tail entries go
                // unread until then because a sweep stops once its pass's operators are consumed.
                if (sw != 0) Array.Resize(ref mas, mas.Length - sw);

                // Example 2, '+', 3, '*', 4: the '*' at index 3 turns index 2 into 12; it was the
                // last operator, so nothing shifts, and the resize leaves 2, '+', 12.
                for (int i = 1; i < mas.Length - 1; i++) if (mas[i] is char) if ((char)mas[i] == '*' || (char)mas[i] == '/' || (char)mas[i] == '%') count++;
                sw = count * 2;
                while (count != 0)
                {
                    // i-- keeps i on the slot into which the next operator has been shifted.
                    for (int i = 1; count != 0 && i < mas.Length - 1; i++)
                    {
                        if (mas[i] is char)
                        {
                            if ((char)mas[i] == '*')
                            {
                                mas[i - 1] = (number)mas[i - 1] * (number)mas[i + 1];
                                for (int j = i; j < mas.Length - 2; j++) mas[j] = mas[j + 2];
                                count--;
                                i--;
                            }
                            else if ((char)mas[i] == '/')
                            {
                                mas[i - 1] = (number)mas[i - 1] / (number)mas[i + 1];
                                for (int j = i; j < mas.Length - 2; j++) mas[j] = mas[j + 2];
                                count--;
                                i--;
                            }
                            else if ((char)mas[i] == '%')
                            {
                                mas[i - 1] =(number)mas[i-1]%(number)mas[i+1];
                                for (int j = i; j < mas.Length - 2; j++) mas[j] = mas[j + 2];
                                count--;
                                i--;
                            }
                        }
                    }
                }
                if (sw != 0) Array.Resize(ref mas, mas.Length - sw);

                for (int i = 1; i < mas.Length - 1; i++) if (mas[i] is char) if ((char)mas[i] == '+' || (char)mas[i] == '-') count++;
                sw = count * 2;
                while (count != 0)
                {
                    for (int i = 1; count != 0 && i < mas.Length - 1; i++)
                    {
                        if (mas[i] is char)
                        {
                            if ((char)mas[i] == '+')
                            {
                                mas[i - 1] = (number)mas[i - 1] + (number)mas[i + 1];
                                for (int j = i; j < mas.Length - 2; j++) mas[j] = mas[j + 2];
                                count--;
                                i--;
                            }
                            else if ((char)mas[i] == '-')
                            {
                                mas[i - 1] = (number)mas[i - 1] - (number)mas[i + 1];
                                for (int j = i; j < mas.Length - 2; j++) mas[j] = mas[j + 2];
                                count--;
                                i--;
                            }
                        }
                    }
                }
                if (sw != 0) Array.Resize(ref mas, mas.Length - sw);
            }
        }
        /// <summary>
        /// Click handler that reads RunInput, checks the characters, then parses, corrects and
        /// reduces the expression and shows the result.
        /// </summary>
        private void Calculate(object sender, RoutedEventArgs e)
        {
            string virazenie = RunInput.Text;
            // An empty line does nothing; a char that is neither a digit nor an operator is shown.
            if (virazenie.Length == 0) return;
            foreach (char c in virazenie)
                if ((c < '0' || c > '9') && "+-*/%^".IndexOf(c) < 0)
                {
                    MessageBox.Show("Введённое арифметическое выражение некорректно, в нём стоит: " + c + ".", "Ошибка");
                    return;
                }
            // mas alternates number values and boxed chars; Correction may swap in a shorter array
            // or end the process.
            object[] mas=ConvertionFromSToObj(virazenie);
            Correction(ref mas);
            // Division or modulo by zero has shown its message; the line stays to be mended.
            try
            {
                Calculate(ref mas);
            }
            catch (DivideByZeroException)
            {
                return;
            }
            // Size counts digits without sign or leading zeros; longer results appear as one
            // digit, a point, at most 39 more digits and E+ with the exponent.
            if (((number)mas[0]).Size <= 20)
            {
                output = ((number)mas[0]).ToString();
                RunOutput.Text = output;
            }
            else
            {
                output = ((number)mas[0]).ToStringExp();                
                RunOutput.Text = output;
            }
        }
     }
}
