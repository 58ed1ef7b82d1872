/*
 * Renders a DateTime as text from a custom pattern, read one character at a time. Letters are
 * case-insensitive, M right after an hour group means minutes, / becomes a hyphen and quoted runs
 * are copied literally. DoFormat resets a 256-character buffer and passes the pattern, or C when
 * it is empty, to AppendFormat. AppendFormat groups repeated letters with GetCount and writes each
 * piece through AppendChars, AppendString or AppendNumber, and text beyond 256 characters is cut
 * off. Day and month names, C, T and the longer D forms come from DateTime's own formatting under
 * the current culture.
 */
using System;
using System.Linq;

namespace OAControl
{
    public class DateTimeFormat
    {
        private string m_formatString;
        private DateTime m_dateTime;
        /// <summary>
        /// Next free slot in Buffer, which is also the length of the finished string.
        /// </summary>
        private int BufPos = 0;
        private int AppendLevel = 0;
        /// <summary>
        /// Fixed capacity; AppendChars clamps every write to the room that is left.
        /// </summary>
        private char[] Buffer = new char[256];

        public DateTimeFormat(string format, DateTime date)
        {
            m_formatString = format;
            m_dateTime = date;
        }

        public string DoFormat()
        {
            // Resetting both counters lets one instance be formatted again without appending to
            // the previous result.
            BufPos = 0;
            AppendLevel = 0;
            // An empty pattern falls back to C, which prints DateTime.ToString().
            if (m_formatString == "")
                AppendFormat("C");
            else
                AppendFormat(m_formatString);

            return new string(Buffer, 0, BufPos);
        }

        private void AppendChars(string P, int Count)
        {
            // Copies the first Count characters of P, clamped to the free space, so P must hold at
            // least Count characters. Example: with BufPos 254 and Count 5, only 2 characters are
            // written and BufPos becomes 256, after which every append writes nothing.
            int Len = Buffer.Length - BufPos;
            if (Len > Count)
                Len = Count;
            if (Len != 0)
            {
                for (int i = 0; i < Len; i++)
                    Buffer[BufPos + i] = P[i];
            }
            BufPos += Len;
        }

        private void AppendString(string S)
        {
            AppendChars(S, S.Length);
        }

        private void AppendNumber(int Number, int Digits)
        {
            // Pads with leading zeros up to Digits but never truncates: (7, 2) gives 07 and (2024,
            // 2) gives 2024.
            string S = Number.ToString();
            if (S.Length < Digits)
            {
                int l = Digits - S.Length;
                for (int i = 0; i < l; i++)
                    S = "0" + S;
            }
            AppendChars(S, S.Length);
        }

        private void AppendFormat(string Format)
        {
            // AppendFormat does nothing for an empty pattern or while AppendLevel is 2 or more.
            if (Format != "" && AppendLevel < 2)
            {
                AppendLevel++;
                // PrefixC holds the last letter group seen, so in hh:mm the m run is read as
                // minutes, while in yyyy/mm it stays the month.
                char C, PrefixC = ' ';
                // Set when an AM/PM-style marker is written or found ahead of an hour group; while
                // it is true, hours print on a 12-hour clock for the rest of the pattern.
                bool amPm = false;
                while (Format != "")
                {
                    C = Format[0];
                    Format = Format.Substring(1);
                    int Count;
                    // UpperC selects the case, while C keeps the original character for literal
                    // output and for matching the closing quote.
                    char UpperC = Char.ToUpper(C);
                    if (Char.IsLetter(UpperC))
                    {
                        if (UpperC == 'M' && PrefixC == 'H')
                            UpperC = 'N';
                        PrefixC = UpperC;
                    }
                    switch (UpperC)
                    {
                        // Copies everything up to the next quote of the same kind; without a
                        // closing quote, the rest of the pattern is copied. Example: 'at 'h at
                        // 15:00 gives at 15.
                        case '\'':
                        case '\"':
                            {
                                string Pattern = Format;
                                int Len = 0;
                                while (Format != "")
                                {
                                    if (Format[0] == C)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        Format = Format.Substring(1);
                                        Len++;
                                    }
                                }
                                AppendChars(Pattern, Len);
                                // Drops the closing quote so it is not printed.
                                if (Format != "")
                                    Format = Format.Substring(1);
                            }
                            break;
                        case 'A':
                            {
                                int Hour = m_dateTime.Hour;
                                // S1 puts the consumed character back in front so the whole marker
                                // can be prefix-tested; AM/PM is tried before AMPM, and AAAA
                                // before AAA, so the longer form wins.
                                string S1 = C + Format;
                                if (StrLIComp(S1, "AM/PM"))
                                {
                                    // Slices the marker as written, keeping its case: am/pm at
                                    // 15:00 gives S1 starting at pm, and two characters are
                                    // copied.
                                    if (Hour >= 12)
                                        S1 = S1.Substring(3);
                                    AppendChars(S1, 2);
                                    Format = Format.Substring(4); //sbtrct 1 from length of eg.lenght=5                                 
                                    amPm = true;
                                }
                                else if (StrLIComp(S1, "AMPM"))
                                {
                                    AppendString(m_dateTime.ToString("tt"));
                                    Format = Format.Substring(3); //sbtrct 1 from length of eg.lenght=4
                                    amPm = true;
                                }
                                else if (StrLIComp(S1, "AAAA"))
                                {
                                    // Both AAAA and AAA give the full weekday name.
                                    AppendString(m_dateTime.ToString("dddd"));
                                    Format = Format.Substring(3);
                                }
                                else if (StrLIComp(S1, "A/P"))
                                {
                                    // For a/p the one character after the slash is used from hour
                                    // 12 on, so A/P prints P in the afternoon.
                                    if (Hour >= 12)
                                        S1 = S1.Substring(2);
                                    AppendChars(S1, 1);
                                    Format = Format.Substring(2);
                                    amPm = true;
                                }
                                else if (StrLIComp(S1, "AAA"))
                                {
                                    AppendString(m_dateTime.ToString("dddd"));
                                    Format = Format.Substring(2);
                                }
                                else
                                    AppendChars(C.ToString(), 1);
                            }
                            break;
                        case 'C':
                            {
                                Count = GetCount(ref Format, UpperC);
                                // Any run of C prints the runtime's general date and time form.
                                AppendString(m_dateTime.ToString());
                            }
                            break;
                        case '/':
                        case ':':
                            {
                                string pat;
                                // A slash is always written as a hyphen, not as the culture's date
                                // separator.
                                if (C == '/')
                                    pat = "-";
                                else
                                    pat = ":";
                                AppendChars(pat, 1);
                            }
                            break;
                        case 'D':
                            {
                                Count = GetCount(ref Format, UpperC);
                                // d or dd give the day number (dd pads 5 to 05), ddd and dddd the
                                // full weekday name, five d the short date, and six or more the
                                // long date.
                                switch (Count)
                                {
                                    case 1:
                                    case 2:
                                        //Day of month as digits; no leading zero for single-digit days
                                        {
                                            int Day = m_dateTime.Day;
                                            AppendNumber(Day, Count);
                                        }
                                        break;
                                    case 3:
                                    case 4:
                                        {
                                            AppendString(m_dateTime.ToString("dddd"));
                                        }
                                        break;
                                    case 5:
                                        {
                                            AppendString(m_dateTime.ToShortDateString());
                                        }
                                        break;
                                    default:
                                        {
                                            AppendString(m_dateTime.ToLongDateString());
                                        }
                                        break;
                                }
                            }
                            break;
                        case 'H':
                            {
                                Count = GetCount(ref Format, UpperC);
                                // Looks ahead from the end of the hour group to the first a/A, h/H
                                // or quote. Only if that stop starts AM/PM, AMPM or A/P is the
                                // hour printed on a 12-hour clock. Example: h:mm am/pm at 15:05
                                // skips :mm and the space, finds am/pm and prints 3:05 pm.
                                bool IsStringFormat = false;
                                string CheckAmPMFormatString = Format;
                                bool KeepScanning = true;
                                while (CheckAmPMFormatString != "")
                                {
                                    C = CheckAmPMFormatString[0];
                                    switch (C)
                                    {
                                        case 'a':
                                        case 'A':
                                            if (!IsStringFormat && ((CheckAmPMFormatString.Length >= 5 && CheckAmPMFormatString.Substring(0, 5).ToUpper() == "AM/PM") || (CheckAmPMFormatString.Length >= 4 && CheckAmPMFormatString.Substring(0, 4).ToUpper() == "AMPM") || (CheckAmPMFormatString.Length >= 3 && CheckAmPMFormatString.Substring(0, 3).ToUpper() == "A/P")))
                                            {
                                                amPm = true;
                                            }
                                            KeepScanning = false;
                                            break;
                                        case 'h':
                                        case 'H':
                                            KeepScanning = false;
                                            break;
                                        case '\'':
                                        case '\"':
                                            IsStringFormat = !IsStringFormat;
                                            KeepScanning = false;
                                            break;
                                    }
                                    if (KeepScanning)
                                        CheckAmPMFormatString = CheckAmPMFormatString.Substring(1);
                                    else break;
                                }
                                int Hour = m_dateTime.Hour;
                                if (amPm)
                                {
                                    // 0 becomes 12, 13 to 23 lose 12, and 12 stays 12.
                                    if (Hour == 0) Hour = 12; else if (Hour > 12) Hour -= 12;
                                }
                                // Hours, minutes and seconds never print more than two digits, so
                                // hhh acts like hh.
                                if (Count > 2)
                                {
                                    Count = 2;
                                }
                                AppendNumber(Hour, Count);
                            }
                            break;
                        case 'N':
                            {
                                // Counts with the original character, so after the M-to-N switch a
                                // run of lower-case m is still grouped.
                                Count = GetCount(ref Format, C);
                                if (Count > 2)
                                    Count = 2;
                                AppendNumber(m_dateTime.Minute, Count);
                            }
                            break;
                        case 'M':
                            {
                                Count = GetCount(ref Format, UpperC);
                                int Month = m_dateTime.Month;
                                // m or mm give the month number, mmm the abbreviated name, and
                                // four or more the full name.
                                if (Count == 1 || Count == 2)
                                    AppendNumber(Month, Count);
                                else if (Count == 3)
                                    AppendString(m_dateTime.ToString("MMM"));
                                else
                                    AppendString(m_dateTime.ToString("MMMM"));
                            }
                            break;
                        case 'S':
                            {
                                Count = GetCount(ref Format, UpperC);
                                if (Count > 2)
                                    Count = 2;
                                AppendNumber(m_dateTime.Second, Count);
                            }
                            break;
                        case 'Y':
                            {
                                Count = GetCount(ref Format, UpperC);
                                int Year = m_dateTime.Year;
                                // Up to two y give the year modulo 100 padded to two digits (2005
                                // gives 05); three or more give four digits.
                                if (Count <= 2)
                                    AppendNumber(Year % 100, 2);
                                else
                                    AppendNumber(Year, 4);
                            }
                            break;
                        case 'T':
                            {
                                Count = GetCount(ref Format, UpperC);
                                // A single t gives the short time; any longer run gives the long
                                // time.
                                if (Count == 1)
                                    AppendString(m_dateTime.ToShortTimeString());
                                else
                                    AppendString(m_dateTime.ToLongTimeString());
                            }
                            break;
                        case 'E':
                            {
                                Count = GetCount(ref Format, UpperC);
                                // e gives the two-digit year without padding, ee with padding, and
                                // longer runs the full year.
                                AppendString(ConvertYearString(Count));
                            }
                            break;
                        case 'G':
                            {
                                // The g run is consumed and nothing is printed.
                                Count = GetCount(ref Format, UpperC);
                            }
                            break;
                        case 'Z':
                            {
                                Count = GetCount(ref Format, UpperC);
                                // Milliseconds, padded to the run length with at most 3 digits: z
                                // at 5 ms gives 5, zzz gives 005.
                                if (Count > 3)
                                    Count = 3;
                                AppendNumber(m_dateTime.Millisecond, Count);
                            }
                            break;
                        default:
                            // Unlisted characters, including letters such as B or W, are copied
                            // unchanged.
                            AppendChars(C.ToString(), 1);
                            break;
                    }
                    AppendLevel--;
                }
            }
        }

        private int GetCount(ref string Format, char Starter)
        {
            // Consumes further copies of Starter, ignoring case, and returns the run length
            // including the character the caller already took. Example: for yyyy-mm the first y is
            // taken, Format yyy-mm loses yyy, and 4 is returned.
            int Count = 0;
            for (int i = 0; i < Format.Length; i++)
            {
                if (Char.ToUpper(Format[i]) == Char.ToUpper(Starter))
                    Count++;
                else
                    break;
            }
            Format = Format.Substring(Count);
            return Count + 1;
        }

        private string ConvertYearString(int Count)
        {
            int Year;
            // Expects a four-digit year, because Substring(2, 2) reads the third and fourth
            // digits; Count 1 parses them to drop a leading zero, so 2005 gives 5 and Count 2
            // gives 05.
            switch (Count)
            {
                case 1:
                    Year = Int32.Parse(m_dateTime.Year.ToString().Substring(2, 2));
                    return Year.ToString();
                case 2:
                    return m_dateTime.Year.ToString().Substring(2, 2);
                default:
                    return m_dateTime.Year.ToString();
            }
        }

        // เปรียบเทียบ string
        private bool StrLIComp(string str1, string str2)
        {
            // Case-insensitive prefix test: true when str1 starts with str2, so (am/pm:ss, AM/PM)
            // is true, and a str1 shorter than str2 is always false.
            if (str2.Length > str1.Length)
                return false;
            else if (str1.Substring(0, str2.Length).ToUpper() == str2.ToUpper())
                return true;
            else
                return false;
        }

    }
}
