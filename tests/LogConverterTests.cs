/*
 * Tests for Program.LogConverter that feed Full Tilt hand-history text through ConvertFile and
 * compare the result with expected text in a different hand-history layout. Convert wraps a string
 * in a UTF-8 reader and collects the output in a StringWriter. FirstHand and SecondHand are also
 * used by ProgramTests as file contents. The Header template's {0} is the game number and {1} the
 * blinds, so a test can chain several hands in one input.
 */
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace ft2pp.Tests {
    public class LogConverterTests {
        internal const string FirstHand = @"Full Tilt Poker Game #12345678901: $10 + $1 Sit & Go (Turbo) (123456789), Table 1 - 10/20 - No Limit Hold'em - 20:15:30 ET - 2009/05/12
Seat 1: Player One (1,500)
Seat 2: hero (1,500)
Seat 3: villain_3 (1,500)
Player One posts the small blind of 10
hero posts the big blind of 20
The button is in seat #3
*** HOLE CARDS ***
Dealt to hero [Ah Kd]
villain_3 raises to 60
Player One folds
hero calls 40
*** FLOP *** [2c 7d Ts]
hero checks
villain_3 bets 80
hero calls 80
*** TURN *** [2c 7d Ts] [Jh]
hero checks
villain_3 checks
*** RIVER *** [2c 7d Ts Jh] [Qs]
hero bets 200
villain_3 folds
Uncalled bet of 200 returned to hero
hero mucks
hero wins the pot (290)
*** SUMMARY ***
Total pot 290 | Rake 0
Board: [2c 7d Ts Jh Qs]
Seat 1: Player One (small blind) folded before the Flop
Seat 2: hero (big blind) collected (290), mucked
Seat 3: villain_3 (button) folded on the River
";

        internal const string SecondHand = @"Full Tilt Poker Game #12345678902: $10 + $1 Sit & Go (Turbo) (123456789), Table 1 - 10/20 - No Limit Hold'em - 20:16:10 ET - 2009/05/12
Seat 1: Player One (1,490)
Seat 2: hero (1,640)
Seat 3: villain_3 (1,360)
hero posts the small blind of 10
villain_3 posts the big blind of 20
The button is in seat #1
*** HOLE CARDS ***
Dealt to hero [9s 9c]
Player One raises to 1,490, and is all in
hero calls 1,480
villain_3 folds
*** FLOP *** [2c 7d Ts]
*** TURN *** [2c 7d Ts] [Jh]
*** RIVER *** [2c 7d Ts Jh] [3s]
*** SHOW DOWN ***
Player One shows [Ah Qd] Ace Queen high
hero shows [9s 9c] a pair of Nines
hero wins the pot (3,000) with a pair of Nines
*** SUMMARY ***
Total pot 3,000 | Rake 0
Board: [2c 7d Ts Jh 3s]
Seat 1: Player One (button) showed [Ah Qd] and lost with Ace Queen high
Seat 2: hero (small blind) showed [9s 9c] and won (3,000) with a pair of Nines
Seat 3: villain_3 (big blind) folded before the Flop
";

        private const string Header = @"Full Tilt Poker Game #{0}: $5 + $0.50 Sit & Go (Turbo) (777), Table 2 - {1} - No Limit Hold'em - 9:05:00 ET - 2010/01/03
";

        /// <summary>
        /// The expected strings assume US formatting; passing false also ignores user overrides of
        /// that culture.
        /// </summary>
        private static string Convert(string input) {
            // ProcessingFunc sets the culture before it converts
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
            using (var src = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(input))))
            using (var dst = new StringWriter()) {
                new Program.LogConverter().ConvertFile(src, dst);
                return dst.ToString();
            }
        }

        [Fact]
        public void HandWithoutShowdownIsConvertedWhole() {
            // The expected text shows that spaces are removed from names, amounts lose their
            // thousands commas, the buy-in and fee are summed, a muck becomes "does not show
            // cards", and the returned uncalled 200 appears as a second win line.
            Assert.Equal(@"Game #12345678901 starts.

#Game No : 12345678901
***** Hand History for Game 12345678901 *****
NL Texas Hold'em $11.00 USD Buy-in Trny:123456789 Level:1   Blinds(10/20) - Tuesday, May 12, 20:15:30 ET 2009
Table Speed #1 (Real Money)
Seat 3 is the button
Seat 1: PlayerOne ( $1500 )
Seat 2: hero ( $1500 )
Seat 3: villain_3 ( $1500 )
Trny:123456789 Level:1
Blinds(10/20)
PlayerOne posts small blind [10]
hero posts big blind [20]
** Dealing down cards **
Dealt to hero [ Ah Kd ]
villain_3 raises [60].
PlayerOne folds.
hero calls [40].
** Dealing Flop ** [ 2c, 7d, Ts ]
hero checks
villain_3 bets [80].
hero calls [80].
** Dealing Turn ** [ Jh ]
hero checks
villain_3 checks
** Dealing River ** [ Qs ]
hero bets [200].
villain_3 folds.
hero does not show cards.
hero wins 290 chips
hero wins 200 chips
", Convert(FirstHand));
        }

        [Fact]
        public void ShowdownPrintsShowsAndTheSummaryWinnerOnce() {
            // The two hands run through one converter, so the second hand is cut out and checked
            // on its own.
            var output = Convert(FirstHand + "\n" + SecondHand);
            var second = output.Substring(output.IndexOf("Game #12345678902 starts."));
            Assert.EndsWith(@"** Dealing River ** [ 3s ]
PlayerOne shows [ Ah, Qd ]
hero shows [ 9s, 9c ]
hero wins 3000 chips
", second);
            Assert.DoesNotContain("does not show cards", second);
            // Splitting on "wins" yields one more piece than there are occurrences. Both the
            // showdown line and the summary name the winner, yet only one win line may be printed.
            Assert.Equal(1, second.Split("wins").Length - 1);
        }

        [Fact]
        public void AllInIsReportedForRaiseCallAndBet() {
            // All-in is worked out from each stack. a has 100 and posted 10, so raising to 100
            // adds 90, all of a's chips. Later, c has 1,000 and has put in 100, so a bet of 900
            // empties the stack. b has 200 and has put in 100, so a call of 100 also empties it.
            var output = Convert(string.Format(Header, 100, "10/20") + @"Seat 1: a (100)
Seat 2: b (200)
Seat 3: c (1,000)
a posts the small blind of 10
b posts the big blind of 20
The button is in seat #3
*** HOLE CARDS ***
c raises to 60
a raises to 100
b calls 80
c calls 40
*** FLOP *** [2c 7d Ts]
b checks
c bets 900
b calls 100
");
            Assert.EndsWith(@"** Dealing down cards **
c raises [60].
a is all-In  [90]
b calls [80].
c calls [40].
** Dealing Flop ** [ 2c, 7d, Ts ]
b checks
c is all-In  [900]
b is all-In  [100]
", output);
        }

        [Fact]
        public void RaiseFromABlindAddsOnlyTheRaisedAmount() {
            // hero's 200 minus the 120 raised to leaves 80, so a bet of 60 is a plain bet. If the
            // posted 20 were added again on top of the 120, only 60 would remain and the bet would
            // read as all-in.
            var output = Convert(string.Format(Header, 200, "10/20") + @"Seat 1: hero (200)
Seat 2: villain (1,000)
villain posts the small blind of 10
hero posts the big blind of 20
The button is in seat #2
*** HOLE CARDS ***
villain raises to 60
hero raises to 120
villain calls 60
*** FLOP *** [2c 7d Ts]
hero bets 60
villain folds
");
            Assert.Contains("hero bets [60].", output);
        }

        [Fact]
        public void HandCutOffBeforeItsButtonLineLeavesNoBlindsInTheNextHand() {
            var seats = @"Seat 1: hero (200)
Seat 2: villain (1,000)
";
            // Game 300 ends before its button line, and game 301 follows directly with other
            // blinds.
            var output = Convert(string.Format(Header, 300, "10/20") + seats + @"villain posts the small blind of 10
hero posts the big blind of 20
" + string.Format(Header, 301, "15/30") + seats + @"hero posts the small blind of 15
villain posts the big blind of 30
The button is in seat #1
*** HOLE CARDS ***
hero folds
Uncalled bet of 15 returned to villain
villain wins the pot (30)
");
            Assert.Contains(@"Blinds(15/30)
hero posts small blind [15]
villain posts big blind [30]
** Dealing down cards **", output);
            // None of game 300's 10-chip blinds may appear anywhere in the output.
            Assert.DoesNotContain("[10]", output);
        }
    }
}
