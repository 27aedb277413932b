/*
 * Runs a multiplication quiz for one table. StartGame fixes the table number, and NewRound then
 * picks an unused multiplier for the chosen level. It puts the right product among wrong products
 * on the choice radio buttons and marks the right one through its Tag. Answer_Checked scores the
 * pick and moves on only after a right answer, while btnSolve shows the product and moves on
 * without scoring. Assigning TrialMode runs UpdateUI, which disables the solve button or the third
 * level, or builds a one-second countdown timer that StartGame and ResumeGame start and StopGame
 * pauses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using MultiplicationTables.Manager;
using System.Windows.Threading;

namespace MultiplicationTables
{
    /// <summary>
    /// Selects which limit UpdateUI applies when the app runs as a trial.
    /// </summary>
    public enum TrialMode
    { 
        None,
        Feature,
        Time,
        Level
    }

    public partial class Game : UserControl
    {
        public static readonly DependencyProperty TrialModeProperty = DependencyProperty.Register("TrialMode", typeof(TrialMode), typeof(Game), new PropertyMetadata(TrialMode.Feature));
        
        [TypeConverter(typeof(TrialModeTypeConverter))]
        public TrialMode TrialMode
        {
            get { return (TrialMode)GetValue(TrialModeProperty); }
            // UpdateUI runs only from this setter, so trial limits take effect when TrialMode is
            // assigned through this property.
            set { SetValue(TrialModeProperty, value); UpdateUI(); }
        }

        /// <summary>
        /// The trial length in seconds.
        /// </summary>
        private const int TRIAL_DURATION = 10;       
        private const string BUY_MESSAGE = "You can only take test for ten seconds in trial mode. To remove this time limitation, please buy/restart the application.";
        
        /// <summary>
        /// Seconds counted by the Time-mode timer; it is never reset, so pausing and restarting a
        /// test keeps drawing on the same countdown.
        /// </summary>
        private int _trial_time_lapsed;
        private DispatcherTimer _timer;
        private Random _rand = new Random(DateTime.Now.Millisecond);
        private AppBarManager _appBarManager;
        private int _seed;
        private int _result;
        /// <summary>
        /// Set once the countdown runs out; from then on StartGame refuses to start a test and
        /// sends the user home.
        /// </summary>
        private bool _trialTaken;
        /// <summary>
        /// Static, so one count is shared by all Game instances; StartGame resets it to zero.
        /// </summary>
        private static int _roundsPlayed = 0;
        private int _correct;
        private int _wrong;

        /// <summary>
        /// Multipliers already asked for the current table and level, so no multiplier repeats
        /// until all have been used.
        /// </summary>
        private List<int> _testTakenFor = new List<int>();

        public bool TrialTaken { get { return _trialTaken; } }

        public Game()
        {
            InitializeComponent();
            this.rbLevel1.IsChecked = true;            
        }
                

        public void StartGame(AppBarManager appBarManager, int seed)
        {
            this._appBarManager = appBarManager;
            this._seed = seed;
            this._testTakenFor.Clear();

            // Checked before the timer starts, so an expired trial does not resume counting.
            if (_trialTaken)
            {
                MessageBox.Show(BUY_MESSAGE, "Trial Limit Reached", MessageBoxButton.OK);
                _appBarManager.ShowHome();
                return;
            }

            // _timer exists only after TrialMode was set to Time; starting it here begins or
            // continues the countdown.
            if (_timer != null && !_timer.IsEnabled)
            {
                _timer.Start();
            }

            _roundsPlayed = 0;
            this.PageTitle.Text = string.Format("Take Test ({0})", this._seed);
            this.NewRound();
        }

        public void ResumeGame()
        {
            if (_timer != null && !_timer.IsEnabled)
            {
                _timer.Start();
            }
        }

        public void StopGame()
        {            
            if(_timer!=null && _timer.IsEnabled)
            {
                _timer.Stop();
            }
        }
        
        private void UpdateUI()
        {
            // Returns early in the design tool so the designer does not run the trial logic.
            if (DesignerProperties.IsInDesignTool)
                return;
            
            if (!(App.Current as App).IsTrial)
            {
                gridTrialMode.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }

            ApplicationTitle.Text = "multipication tables (trial mode)";

            if (this.TrialMode == TrialMode.Feature)
            {
                this.btnSolve.IsEnabled = false;
                this.rbLevel3.IsEnabled = true;                

            }
            else if (this.TrialMode == TrialMode.Level)
            {
                this.rbLevel3.IsEnabled = false;
                this.btnSolve.IsEnabled = true;
            }
            else if (this.TrialMode == TrialMode.Time)
            {
                this.btnSolve.IsEnabled = true;
                this.rbLevel3.IsEnabled = true;

                // A new timer is built each time Time is assigned; it is created stopped, and only
                // StartGame or ResumeGame start it.
                _timer = new DispatcherTimer();
                _timer.Tick += (s, args) =>
                {
                    // Example: ticks one to ten raise the count to ten and show 9 down to 0 secs;
                    // the eleventh tick finds 10 and ends the trial, about eleven seconds after
                    // the start.
                    if (_trial_time_lapsed >= TRIAL_DURATION)
                    {
                        _timer.Stop();
                        _trialTaken = true;
                        MessageBox.Show(BUY_MESSAGE, "Trial Limit Reached", MessageBoxButton.OK);
                        _appBarManager.ShowHome();
                        return;
                    }

                    _trial_time_lapsed++;
                    this.tblkTrial.Text = string.Format("{0} secs", TRIAL_DURATION - _trial_time_lapsed);
                };
                _timer.Interval = TimeSpan.FromSeconds(1);
                this.tblkTrial.Text = string.Format("{0} secs", TRIAL_DURATION - _trial_time_lapsed);
            }
            else if (this.TrialMode == TrialMode.None)
            {
                this.btnSolve.IsEnabled = true;
                this.rbLevel3.IsEnabled = true;                
            }
        }

        /// <summary>
        /// Tag holds the bool set by NewRound, true only on the button showing the product. A wrong
        /// pick keeps the same question so the user can try again; a right one builds the next
        /// round, which unchecks every button.
        /// </summary>
        private void Answer_Checked(object sender, RoutedEventArgs e)
        {
            var button = sender as RadioButton;
            var result = (bool)button.Tag;

            if (result)
            {
                _correct++;
                SoundManager.PlayCorrect();

                MessageBox.Show("Your answer is Correct!", "Congratulation!!!", MessageBoxButton.OK);
                                
                NewRound();
            }
            else
            {
                _wrong++;
                SoundManager.PlayWrong();
                MessageBox.Show("Sorry, your answer is Wrong!", "Try again!!!", MessageBoxButton.OK);                                
            }

            lnkClear.Visibility = Visibility.Visible;
            BindSummary();
        }

        private void BindSummary()
        {
            var total = _correct + _wrong;
            if (total > 0)
            {
                // Example: 2 correct and 1 wrong give 100*2/3 = 66.666..., shown as 66.67%.
                tblkAccuracy.Text = Math.Round(100 * (double)_correct / total, 2).ToString()+"%";
            }
            else
            {
                tblkAccuracy.Text = "0%";
            }
            
            tblkCorrect.Text = _correct.ToString();
            tblkWrong.Text = _wrong.ToString();
        }

        private void Level_Checked(object sender, RoutedEventArgs e)
        {
            // A new level has a different multiplier range, so the multipliers asked so far are
            // forgotten.
            _testTakenFor.Clear();
            NewRound();
        }

        private void NewRound()
        {
            // The seed stays zero until StartGame, so a level change before a game builds no
            // question.
            if (_seed == 0)
                return;

            if (TrialMode == TrialMode.None && _roundsPlayed == 5)
            {
                MessageBox.Show(BUY_MESSAGE, "Trial Limit Reached", MessageBoxButton.OK);
                return;
            }

            int upper, lower;

            // Next excludes the upper bound, so level 1 asks 1 to 9, level 2 asks 10 to 99 and
            // level 3 asks 100 to 999.
            if (rbLevel1.IsChecked == true)
            {
                upper = 10;
                lower = 1;
            }
            else if (rbLevel2.IsChecked == true)
            {
                upper = 100;
                lower = 10;
            }
            else
            {
                upper = 1000;
                lower = 100;
            }

            // upper - lower is the number of multipliers in the range (9, 90 or 900); once all
            // have been asked, the user may start over or go home.
            if ((upper - lower) <= _testTakenFor.Count)
            {
                var result = MessageBox.Show(string.Format("You have attempted all the questions for \"{0}\" table. Want to try again?", HumanFriendlyInteger.ToReadableInteger(_seed)), "Test Over", MessageBoxButton.OKCancel);

                if (result == MessageBoxResult.OK)
                {
                    _testTakenFor.Clear();
                }
                else
                {
                    _appBarManager.ShowHome();
                    return;
                }
            }

            var numberA = _seed;
            var numberB = _rand.Next(lower, upper);
            // Retries until an unasked multiplier turns up; the check above ensures that at least
            // one is left.
            while (_testTakenFor.Contains(numberB))
            {
                numberB = _rand.Next(lower, upper);
            }
            _testTakenFor.Add(numberB);

            _result = numberA * numberB;
            this.tbNumberA.Text = numberA.ToString();
            this.tbNumberB.Text = numberB.ToString();

            // Next(0, 3) yields 0 to 2, so the right answer always lands on one of the first three
            // choice buttons.
            var index = _rand.Next(0, 3);

            var list = new List<int>();
            for (var i = 0; i < this.spChoices.Children.Count(); i++)
            {
                var radio = (RadioButton)this.spChoices.Children[i];
                if (i == index)
                {
                    radio.Content = _result.ToString();
                    list.Add(_result);
                }
                else
                {
                    // Each wrong answer is the seed times another multiplier from the same range,
                    // never numberB, so with a non-zero seed none equals the right product.
                    int x = _rand.Next(lower, upper);

                    while (x == numberB || list.Contains(x))
                    {
                        x = _rand.Next(lower, upper);
                    }

                    list.Add(x);
                    radio.Content = (numberA * x).ToString();
                }

                // The Tag marks the right button for Answer_Checked; clearing IsChecked readies
                // every button for the next pick.
                radio.Tag = (i == index);
                radio.IsChecked = false;
            }

            _roundsPlayed++;
        }

        private void btnSolve_Click(object sender, RoutedEventArgs e)
        {
            // Shows the product without counting it as right or wrong, then asks the next
            // question.
            SoundManager.PlayShow();
            MessageBox.Show("Correct Answer is " + _result.ToString() + ".", "Solution!!!", MessageBoxButton.OK);            
            NewRound();
        }


        private void HyperlinkButton_Click(object sender, RoutedEventArgs e)
        {
            // Resets only the score; the asked multipliers and the current question stay.
            _correct = _wrong = 0;
            lnkClear.Visibility = Visibility.Collapsed;
            BindSummary();
           }
    }
}
