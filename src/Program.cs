/*
 * Converts every top-level .txt hand-history log in a source directory into a different
 * hand-history text layout, writing one output file with the same name per input into the
 * destination directory. Main collects the file list and either runs ProcessingFunc on its own
 * thread or starts one worker thread per processor. Each worker claims file indexes through the
 * shared counter current and gives every file to its own LogConverter. LogConverter reads a file
 * line by line through three phases (hand header, seat list, play), writing some lines at once and
 * buffering actions, shown cards and winnings until the next hand header or the end of the file.
 * Its per-hand stack and pot tallies are instance fields, so one converter must not be used by two
 * threads.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace ft2pp {
    internal static class Program { 
        /// <summary>
        /// Passing false ignores user overrides. Because each thread's CurrentCulture is set to
        /// this culture, the provider-less decimal.Parse calls read "1,500.25" style numbers and
        /// the "C2" buy-in format produces a dollar-sign amount.
        /// </summary>
        private static readonly CultureInfo en_US = new CultureInfo("en-US", false);
        
        private static string destPath;
        /// <summary>
        /// Holds the number of file indexes claimed so far, not the number finished; workers read
        /// and advance it only through Interlocked.Increment.
        /// </summary>
        private static volatile int current = 0;
        private static volatile int skipped = 0;
        private static volatile int empty = 0;
        /// <summary>
        /// Set once in Main before any worker starts, then only read.
        /// </summary>
        private static int total = 0;
        /// <summary>
        /// Serializes console writes from UpdateUI so progress lines from different workers do not
        /// interleave.
        /// </summary>
        private static object syncRoot = new Object();
        private static string[] files;

        /// <summary>
        /// Gives StringBuilder the same WriteLine(format, args) shape as TextWriter, so hand text
        /// can be buffered and written with identical format strings.
        /// </summary>
        private static void WriteLine(this StringBuilder sb, string format, params object[] arg) {
            sb.AppendFormat(format, arg);
            sb.Append(Environment.NewLine);
        }

        private static void Main(string[] args) {

            //Fix date format - ftp logs always in en-US
            Thread.CurrentThread.CurrentCulture = en_US;
            Thread.CurrentThread.CurrentUICulture = en_US;

            // Extra arguments beyond the first two are ignored; with fewer, the usage text is
            // printed and the program exits without waiting for a key.
            if (args.Length < 2) {
                Console.WriteLine("Error: too few arguments.\r\nUsage: \r\nft2pp [source directory] [destination directory]");
                return;
            }

            Console.WriteLine(@"FullTilt to PartyPoker hand history converter by ralvivo.
Based on ftpconverter.ahk v0.11 Written by ForumUser from the 2+2 software forum
Which was adapted from previous work done by contributor_one, contributor_two or contributor_three

    Converting hand-histories from 
[{0}]
    to 
[{1}]...

Press CTRL+C to cancel.", args[0], args[1]);

            destPath = args[1];
            // Only the top level of the source directory is searched; subdirectories are not
            // converted.
            files = Directory.GetFiles(args[0], "*.txt", SearchOption.TopDirectoryOnly);
            total = files.Length;
            Console.WriteLine("\r\nTotal files: {0}", total);
            var start = DateTime.Now;

            
            // Threads are used only above 1000 files on a multi-processor machine. For example,
            // 5000 files on 4 cores start 4 workers that each keep claiming the next free index
            // until all 5000 are taken. Join makes the timing below cover all work.
            if (total > 1000 && Environment.ProcessorCount > 1) {
                Console.WriteLine("Found more than 1000 files, and more than 1 processor\r\n    using {0} threads to speed things up.", Environment.ProcessorCount);
                var threads = new List<Thread>();
                for (int i=0; i< Environment.ProcessorCount; i++) {
                    var t = new Thread(ProcessingFunc);
                    threads.Add(t);
                    t.Start();
                }
                foreach (var t in threads) {
                    t.Join();
                }
            } else {
                // With few files or one processor, the same loop runs on the main thread, which
                // already has the en-US culture.
                ProcessingFunc();
            }
            

            // The elapsed time includes thread start-up and waiting, not just conversion.
            Console.WriteLine("Done. (in {0} sec)\r\n\r\nPress any key to exit.", (DateTime.Now - start).TotalSeconds);
            Console.ReadKey();
        }

        private static void ProcessingFunc() {
            //Fix date format - ftp logs always in en-US
            Thread.CurrentThread.CurrentCulture = en_US;
            Thread.CurrentThread.CurrentUICulture = en_US;

            // One converter per worker is reused for every file that worker claims; ConvertFile
            // resets the per-hand state at each header.
            var converter = new LogConverter();
            // Interlocked.Increment returns the new value, so subtracting 1 gives a unique
            // zero-based index: the first claim anywhere yields 0, the next 1, and so on. A worker
            // stops when its claimed index reaches total, so each file is handled by exactly one
            // worker.
            for (var i = Interlocked.Increment(ref current) - 1; i < total; i = Interlocked.Increment(ref current) - 1) {

                var f = files[i];
                // Files whose names end in "Summary.txt" are counted as skipped and produce no
                // output.
                if (f.EndsWith("Summary.txt")) {
                    skipped++;
                } else {
                    using (var src = File.OpenText(f)) {
                        // The output keeps the input's file name; CreateText replaces any existing
                        // file of that name.
                        var destFile = Path.Combine(destPath, Path.GetFileName(f));

                        bool hasData;
                        using (var dst = File.CreateText(destFile)) {
                            converter.ConvertFile(src, dst);
                            // Flushing first makes BaseStream.Length include text still held in
                            // the writer's buffer; otherwise a short conversion could look empty
                            // and be deleted.
                            dst.Flush();
                            hasData = dst.BaseStream.Length > 0;
                        }

                        // An input with no matching hand header writes nothing, so its empty
                        // output file is removed and counted.
                        if (!hasData) {
                            File.Delete(destFile);
                            empty++;
                        }
                    }
                }
                UpdateUI();
            }
        }

        private static void UpdateUI() {
            lock (syncRoot) {
                // Returning to column 0 overwrites the previous progress line instead of printing
                // a new one for every file.
                Console.CursorLeft = 0;
                Console.Write("{0} files processed so far, {1} skipped, {2} empty", current, skipped, empty);
            }
        }

        /// <summary>
        /// Turns one hand-history stream into the target layout. Within a file, each header line
        /// starts a new hand, and output for the previous hand's actions, shows and winnings is
        /// emitted just before the new header is written.
        /// </summary>
        internal sealed class LogConverter {
            /// <summary>
            /// The order matters: phase++ moves Headline to PlayerList to Game.
            /// </summary>
            private enum Phase {
                Headline,
                PlayerList,
                Game
            }

            /// <summary>
            /// Names containing other characters, such as hyphens or dots, do not match, so lines
            /// about those players are passed over.
            /// </summary>
            private const string NICK_RX = "[a-zA-Z_0-9 ]+";

            /// <summary>
            /// Each player's chips at the start of the hand, reduced by what was committed on
            /// earlier streets. Keys are the names as written in the source, spaces included.
            /// </summary>
            private readonly Dictionary<string, int> stacks = new Dictionary<string, int>();
            /// <summary>
            /// Chips each player has committed on the current street; NewStreet moves these out of
            /// stacks and zeroes them.
            /// </summary>
            private readonly Dictionary<string, int> moneyinpot = new Dictionary<string, int>();

            /// <summary>
            /// Groups used: 1 game number, 2 buy-in text, 4 tournament id, 5 table, 6 and 7 blinds,
            /// 9 the time-and-date text. Group 9 stops at the first 'p', so the optional
            /// "(partial)" suffix is kept out of it. Headers without the Sit&amp;Go form never
            /// match.
            /// </summary>
            private readonly Regex rx1 = new Regex(@"^Full Tilt Poker Game #(\d+): (.+) (?:Sit&Go|Sit & Go) \(([^)]+)\) \((\d+)\), Table (\d+) - (\d+)\/(\d+) - ([a-z' ]+) - ([^p]+)(?: \(partial\))?$", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            private readonly Regex rx2 = new Regex(@"^Seat (\d+): (" + NICK_RX + @") \(\$?([0-9,.]+)\)", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx3 = new Regex(@"^(" + NICK_RX + @") posts the (\w+) blind of \$?([0-9,.]+)", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx4 = new Regex(@"^The button is in seat #(\d+)", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx5 = new Regex(@"^\*\*\* FLOP \*\*\* \[(\w{2}) (\w{2}) (\w{2})\]", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx6 = new Regex(@"^\*\*\* TURN \*\*\* \[\w{2} \w{2} \w{2}\] \[(\w{2})\]", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx7 = new Regex(@"^\*\*\* RIVER \*\*\* \[\w{2} \w{2} \w{2} \w{2}\] \[(\w{2})\]", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx8 = new Regex(@"^Dealt to (" + NICK_RX + @") \[(\w{2} \w{2})\]", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx9 = new Regex(@"^(" + NICK_RX + @") shows \[(\w{2}) (\w{2})\]", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx10 = new Regex(@"^(" + NICK_RX + @") wins the pot \(\$?([0-9,.]+)\)", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx11 = new Regex(@"^Uncalled bet of \$?([0-9,.]+) returned to (" + NICK_RX + @")", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx12 = new Regex(@"^(" + NICK_RX + @") (?:wins|ties for) the pot \(\$?([0-9,.]+)\)", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx13 = new Regex(@"^Seat (\d+): (" + NICK_RX + @") (?:\([^)]*\) )?(?:mucked|showed) \[(\w{2}) (\w{2})\] and won \(\$?([0-9,.]+)\)", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            private readonly Regex rx14 = new Regex(@"^Seat (\d+): (" + NICK_RX + @") (?:\([^)]*\) )?(?:collected) \(\$?([0-9,.]+)\)", RegexOptions.Compiled | RegexOptions.CultureInvariant);

            /// <summary>
            /// The amount must end in a digit, so a trailing period after the number is not
            /// captured. "Bob calls 120" gives Bob, calls, 120; "Bob folds" leaves group 3 empty.
            /// </summary>
            private readonly Regex rx15 = new Regex(@"^(" + NICK_RX + @") (folds|raises to|calls|checks|bets) ?\$?([0-9,.]+[0-9])?", RegexOptions.Compiled | RegexOptions.CultureInvariant);

            /// <summary>
            /// Sum of blinds and betting amounts for the current hand, reset at every header.
            /// </summary>
            private int totalpot;

            public void ConvertFile(StreamReader src, TextWriter dst) {
                // Set once the hand reaches a showdown or a player shows cards; it stops "does not
                // show cards" lines from being written.
                bool shown = false;
                // Set on the summary marker; only then are the seat summary winning lines read.
                bool summary = false;
                // Set when a pot win was already written from a "wins the pot" line, so the
                // summary seat lines for the same hand do not add a second win.
                bool alreadyPrinted = false;

                // Buy-in and tournament id are parsed only from the first hand of each file.
                bool first = true;

                var phase = Phase.Headline;

                string buyIn = null;
                string tournamentId = null;
                string smallBlind = null;
                string bigBlind = null;

                var sbGame = new StringBuilder();
                var sbActions = new StringBuilder();
                var sbShows = new StringBuilder();
                var sbSummary = new StringBuilder();

                var seats = new List<string>();

                while (!src.EndOfStream) {
                    var line = src.ReadLine();

                    // A header line always restarts at Headline, even if the previous hand never
                    // reached its button line, so an incomplete hand cannot stall the parser.
                    if (line.StartsWith("Full Tilt Poker Game #", StringComparison.InvariantCulture))
                        phase = Phase.Headline;

                    Match m;
                    switch (phase) {
                        case Phase.Headline:
                            // When the header does not match, the phase stays Headline and later
                            // lines are ignored until the next header.
                            m = rx1.Match(line);
                            if (m.Success) {
                                var myGameId = m.Groups[1].Value;
                                var tableNum = m.Groups[5].Value;
                                smallBlind = m.Groups[6].Value;
                                bigBlind = m.Groups[7].Value;
                                // "H" accepts a one- or two-digit hour; text not in exactly this
                                // form makes ParseExact throw, which ends the program.
                                var gameStart = DateTime.ParseExact(m.Groups[9].Value, "H:mm:ss ET - yyyy/MM/dd", en_US);

                                // The buy-in and tournament id are taken from the first hand only,
                                // because every hand in a file belongs to the same tournament. For
                                // example, "$10 + $1" splits into 10 and 1, giving a buy-in of
                                // "$11.00".
                                if (first) {
                                    //Getting buyin level/bounty/etc
                                    string[] chunks = m.Groups[2].Value.Split(new[] { ' ', '+' }, StringSplitOptions.RemoveEmptyEntries);
                                    decimal nobounty = 0;
                                    if (chunks.Length > 1)
                                        nobounty = decimal.Parse(chunks[1].Trim('$'));
                                    decimal result = decimal.Parse(chunks[0].Trim('$')) + nobounty;
                                    buyIn = result.ToString("C2");
                                    tournamentId = m.Groups[4].Value;
                                    first = false;
                                } else {
                                    // Flushes the previous hand in a fixed order: actions, shown
                                    // cards, summary winnings, then a blank line. The first hand
                                    // has nothing buffered yet.
                                    dst.Write(sbActions);
                                    sbActions.Length = 0;
                                    dst.Write(sbShows);
                                    sbShows.Length = 0;
                                    dst.Write(sbSummary);
                                    sbSummary.Length = 0;
                                    dst.WriteLine();
                                }

                                dst.WriteLine(@"Game #{0} starts.

#Game No : {0}
***** Hand History for Game {0} *****
NL Texas Hold'em {6} USD Buy-in Trny:{1} Level:1   Blinds({2}/{3}) - {4:dddd, MMMM dd, HH:mm:ss ET yyyy}
Table Speed #{5} (Real Money)", new object[] { myGameId, tournamentId, smallBlind, bigBlind, gameStart, tableNum, buyIn });
                                // Resets every piece of per-hand state so nothing carries over
                                // from the previous hand.
                                totalpot = 0;
                                summary = false;
                                shown = false;
                                alreadyPrinted = false;

                                stacks.Clear();
                                moneyinpot.Clear();
                                seats.Clear();
                                sbGame.Length = 0;

                                phase++;
                            }
                            break;
                        case Phase.PlayerList:
                            if (line.StartsWith("Seat ", StringComparison.InvariantCulture)) {
                                m = rx2.Match(line);
                                if (m.Success) {
                                    var playerName = m.Groups[2].Value;
                                    var seatNum = int.Parse(m.Groups[1].Value);
                                    // Under en-US, "$1,500" parses as 1500; the int cast drops
                                    // fractions, so "12.75" becomes 12.
                                    var playerBank = (int)decimal.Parse(m.Groups[3].Value, NumberStyles.Currency);
                                    seats.Add(string.Format("Seat {0}: {1} ( ${2:D} )", seatNum, PartyName(playerName), playerBank));

                                    // A name seated twice in one hand makes Add throw
                                    // ArgumentException, which nothing here catches.
                                    stacks.Add(playerName, playerBank);
                                    moneyinpot.Add(playerName, 0);
                                }
                            } else {
                                m = rx3.Match(line);
                                if (m.Success) {
                                    var bet = (int)decimal.Parse(m.Groups[3].Value, NumberStyles.Currency);
                                    sbGame.WriteLine("{0} posts {1} blind [{2}]", PartyName(m.Groups[1].Value), m.Groups[2].Value, m.Groups[3].Value);
                                    // A blind poster who was not in the seat list makes the
                                    // indexer throw KeyNotFoundException.
                                    moneyinpot[m.Groups[1].Value] += bet;
                                    totalpot += bet;
                                } else {
                                    // The button line ends the player list. Seats and blind posts
                                    // were buffered until now because the output puts the button
                                    // line before them.
                                    m = rx4.Match(line);
                                    if (m.Success) {
                                        dst.WriteLine("Seat {0} is the button", m.Groups[1].Value);
                                        foreach (var s in seats) {
                                            dst.WriteLine(s);
                                        }
                                        dst.WriteLine("Trny:{0} Level:1", tournamentId);
                                        dst.WriteLine("Blinds({0}/{1})", smallBlind, bigBlind);
                                        dst.Write(sbGame);
                                        sbGame.Length = 0;
                                        seats.Clear();
                                        phase++;
                                    }
                                }
                            }
                            break;
                        case Phase.Game:
                            // Street markers decide where committed chips move out of stacks and
                            // which card line is written.
                            if (line.StartsWith("***", StringComparison.InvariantCulture)) {
                                if (line.Equals("*** HOLE CARDS ***", StringComparison.InvariantCulture)) {
                                    dst.WriteLine("** Dealing down cards **");
                                } else if (line.Equals("*** SHOW DOWN ***", StringComparison.InvariantCulture)) {
                                    shown = true;
                                    // A showdown closes the last betting street, so river
                                    // commitments are moved out of stacks.
                                    NewStreet();
                                } else if (line.Equals("*** SUMMARY ***", StringComparison.InvariantCulture)) {
                                    summary = true;
                                } else {
                                    m = rx5.Match(line);
                                    if (m.Success) {
                                        // NewStreet runs before the flop line so chips from the
                                        // previous street are subtracted before new bets are
                                        // tallied.
                                        NewStreet();
                                        dst.WriteLine("** Dealing Flop ** [ {0}, {1}, {2} ]", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
                                    } else {
                                        m = rx6.Match(line);
                                        if (m.Success) {
                                            NewStreet();
                                            dst.WriteLine("** Dealing Turn ** [ {0} ]", m.Groups[1].Value);
                                        } else {
                                            m = rx7.Match(line);
                                            if (m.Success) {
                                                NewStreet();
                                                dst.WriteLine("** Dealing River ** [ {0} ]", m.Groups[1].Value);
                                            }
                                        }
                                    }
                                }
                            } else {
                                m = rx8.Match(line);
                                if (m.Success) {
                                    dst.WriteLine("Dealt to {0} [ {1} ]", PartyName(m.Groups[1].Value), m.Groups[2].Value);
                                } else {
                                    m = rx9.Match(line);
                                    if (m.Success) {
                                        shown = true;
                                        sbShows.WriteLine("{0} shows [ {1}, {2} ]", PartyName(m.Groups[1].Value), m.Groups[2].Value, m.Groups[3].Value);
                                    } else {
                                        // Action lines are written straight to dst and end
                                        // processing of the line, so winning patterns are tried
                                        // only on lines that are not actions.
                                        if (DoAction(dst, line))
                                            continue;

                                        // A pot won without a showdown is buffered with a "does
                                        // not show cards" line; after a showdown the summary seat
                                        // lines report the win instead.
                                        m = rx10.Match(line);
                                        if (m.Success) {
                                            if (!shown) {
                                                var amount = (int)decimal.Parse(m.Groups[2].Value, NumberStyles.Currency);
                                                var player = PartyName(m.Groups[1].Value);
                                                sbActions.WriteLine("{0} does not show cards.", player);
                                                sbActions.WriteLine("{0} wins {1:D} chips", player, amount);
                                                alreadyPrinted = true;
                                            }
                                            continue;
                                        }

                                        // A returned uncalled bet is reported as a chip win in the
                                        // summary buffer, whether or not cards were shown.
                                        m = rx11.Match(line);
                                        if (m.Success) {
                                            var amount = (int)decimal.Parse(m.Groups[1].Value, NumberStyles.Currency);
                                            sbSummary.WriteLine("{0} wins {1:D} chips", PartyName(m.Groups[2].Value), amount);
                                            continue;
                                        }

                                        // Any "wins the pot" line is already taken by rx10, so
                                        // this branch only handles "ties for the pot" lines.
                                        m = rx12.Match(line);
                                        if (m.Success) {
                                            if (!shown) {
                                                var amount = (int)decimal.Parse(m.Groups[2].Value, NumberStyles.Currency);
                                                sbActions.WriteLine("{0} does not show cards.", PartyName(m.Groups[1].Value));
                                                sbActions.WriteLine("{0} wins {1} chips", PartyName(m.Groups[1].Value), amount);
                                                alreadyPrinted = true;
                                            }
                                            continue;
                                        }

                                        // Summary seat lines are used only when no pot win was
                                        // written earlier in the hand, so each win is reported
                                        // once.
                                        if (summary && !alreadyPrinted) {
                                            m = rx13.Match(line);
                                            if (m.Success) {
                                                var money = (int)decimal.Parse(m.Groups[5].Value, NumberStyles.Currency);
                                                sbSummary.WriteLine("{0} wins {1:D} chips", PartyName(m.Groups[2].Value), money);
                                                continue;
                                            }

                                            m = rx14.Match(line);
                                            if (m.Success) {
                                                var money = (int)decimal.Parse(m.Groups[3].Value, NumberStyles.Currency);
                                                sbSummary.WriteLine("{0} wins {1:D} chips", PartyName(m.Groups[2].Value), money);
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }

                // The last hand in the file has no following header, so its buffers are written
                // here.
                dst.Write(sbActions);
                dst.Write(sbShows);
                dst.Write(sbSummary);
            }

            /// <summary>
            /// Returns true when the line is a fold, raise, call, check or bet and its translation
            /// has been written, so the caller stops trying other patterns. It updates moneyinpot
            /// and totalpot so that later all-in checks see the chips already committed.
            /// </summary>
            private bool DoAction(TextWriter dst, string line) {
                var m = rx15.Match(line);
                if (!m.Success) return false;

                var player = m.Groups[1].Value;

                var partyPlayer = PartyName(player);

                var amount = 0;
                // Folds and checks carry no amount and keep amount at 0.
                if (!string.IsNullOrEmpty(m.Groups[3].Value))
                    amount = (int)decimal.Parse(m.Groups[3].Value, NumberStyles.Currency);

                switch (m.Groups[2].Value) {
                    case "folds":
                        dst.WriteLine("{0} folds.", partyPlayer);
                        break;

                    case "raises to":
                        // The source gives the street total, the output wants the increase.
                        // Example: a player with 20 committed raises to 60, so raiseBy is 40. With
                        // 1500 left in stacks, 40 is below 1480 and "raises [40]" is written,
                        // bringing moneyinpot to 60.
                        var raiseBy = amount - moneyinpot[player];
                        totalpot += amount;
                        // When the increase covers everything left in the stack, the raise is
                        // written as all-in instead.
                        if (raiseBy >= (stacks[player] - moneyinpot[player]))
                            dst.WriteLine("{0} is all-In  [{1:D}]", partyPlayer, raiseBy);
                        else {
                            dst.WriteLine("{0} raises [{1:D}].", partyPlayer, raiseBy);
                            moneyinpot[player] += raiseBy;
                        }
                        break;

                    case "bets":
                        // Example: a stack of 300 with 100 committed that bets or calls 200
                        // reaches 300, which meets the stack and is written as all-in [200].
                        moneyinpot[player] += amount;
                        totalpot += amount;
                        if (moneyinpot[player] >= stacks[player])
                            dst.WriteLine("{0} is all-In  [{1:D}]", partyPlayer, amount);
                        else
                            dst.WriteLine("{0} bets [{1:D}].", partyPlayer, amount);
                        break;

                    case "calls":
                        moneyinpot[player] += amount;
                        totalpot += amount;
                        if (moneyinpot[player] >= stacks[player])
                            dst.WriteLine("{0} is all-In  [{1:D}]", partyPlayer, amount);
                        else
                            dst.WriteLine("{0} calls [{1:D}].", partyPlayer, amount);
                        break;

                    case "checks":
                        dst.WriteLine("{0} checks", partyPlayer);
                        break;

                    default:
                        return false;
                }

                return true;
            }

            /// <summary>
            /// Output names have no spaces, so "Big Al" becomes "BigAl"; lookups in stacks and
            /// moneyinpot still use the original name.
            /// </summary>
            private static string PartyName(string name) {
                return name.Replace(" ", "");
            }

            /// <summary>
            /// Ends a betting street: each player's committed chips leave their stack and the
            /// street tally starts again at zero. Copying the keys to an array lets the values be
            /// reset without enumerating the dictionary that is being changed.
            /// </summary>
            private void NewStreet() {
                foreach (var bet in moneyinpot) {
                    stacks[bet.Key] -= bet.Value;
                }
                foreach (var key in moneyinpot.Keys.ToArray())
                    moneyinpot[key] = 0;
            }
        }
    }
}
