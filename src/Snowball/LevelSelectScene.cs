/*
 * Shows a page of numbered level buttons for one difficulty and moves a selection through them
 * with the keyboard. OnLoad builds a 4 by 10 grid, reads the next unlocked level from storage and
 * picks the page that holds the selected level. SetButtons then labels each button with its level
 * number and enables only levels up to the unlocked one. Up and Down move the selection by one
 * level and turn the page through GetFirstLevelForLevel when it leaves the first or last button.
 * Enter pushes a GameScene for the chosen level, and Escape pops back.
 */
using Raldavan.Game;
using Raldavan.Game.GUI;
using Raldavan.Game.Graphics;
using Raldavan.Game.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Snowball
{
    public class LevelSelectScene : SceneTemplate
    {
        private const int BUTTONS_PER_ROW = 4;
        private const int ROWS = 10;
        private const int SPACING = 5;
        private int _firstLevel = 0;
        private IGUIManager _guiManager;
        private IList<TextButton> _menu;
        private ELevelDifficulty _difficulty;
        private int _nextLevel;
        private const int NEXT_LEVEL_ID = -1;
        /// <summary>
        /// Level to highlight, where NEXT_LEVEL_ID stands for the next unlocked level; OnLoad
        /// replaces it only in that case, so a level picked with Enter stays highlighted if this
        /// scene is loaded again.
        /// </summary>
        private int _selectedLevel = NEXT_LEVEL_ID;

        public LevelSelectScene(ELevelDifficulty difficulty)
            : base(new SceneRenderer(Data.Common.Constants.SceneSize, ERenderStrategy.ScaleToFitRatio))
        {
            _difficulty = difficulty;
        }

        protected override void OnDraw(SpriteBatchEx spriteBatch)
        {
            spriteBatch.GraphicsDevice.Clear(Data.Common.Colors.Background);
            _guiManager.Draw(spriteBatch);
        }

        protected override void OnLoad()
        {
            _guiManager = new GUIManager(this);
            int w = Renderer.Size.Width;
            int h = Renderer.Size.Height;
            // 25 is five SPACING gaps around and between four columns, and 55 is eleven gaps
            // around ten rows; a width of 825 gives buttons (825 - 25) / 4 = 200 wide.
            int bw = (w - 25) / BUTTONS_PER_ROW;
            int bh = (h - 55) / ROWS;
            string settingsName = SettingsHelper.GetSettingsNameForDifficulty( _difficulty );

            _menu = new List<TextButton>();

            for ( int r = 0 ; r < ROWS ; ++r )
            {
                for ( int c = 0 ; c < BUTTONS_PER_ROW ; ++c )
                {
                    TextButton button = new TextButton();

                    button.Label.Font = Resources.FindResource<SpriteFont>(Data.Common.Fonts.Normal);
                    button.Label.Text = string.Empty;
                    button.Label.HorizontalAlignment = ETextAlignment.Center;
                    button.Label.VerticalAlignment = ETextAlignment.Center;
                    button.Label.TextColor = Microsoft.Xna.Framework.Color.Brown;

                    button.LoadImages( Images.FindImage( Data.LevelSelect.Images.LevelButton_Normal ),
                                       Images.FindImage( Data.LevelSelect.Images.LevelButton_Selected ) );
                    // Tag holds the button's position on the page, 0 to 39, which the Enter
                    // handler adds to _firstLevel.
                    button.Tag = r * BUTTONS_PER_ROW + c;
                    // SetButtons disables locked levels, and this gives that state a transparent
                    // colour.
                    button.SetColorForState( Microsoft.Xna.Framework.Color.Transparent, GUIControlState.Disabled );

                    _menu.Add( button );

                    button.Frame = RectangleExtensions.FrameFitRatio( button.Frame,
                                                  new Rectangle( SPACING + (SPACING + bw) * c,
                                                                 SPACING + (SPACING + bh) * r,
                                                                 bw,
                                                                 bh ) );


                    _guiManager.Root.AddChild( button );
                }
            }

            // 1 is passed for a difficulty that has no stored progress yet.
            _nextLevel = GameState.Instance.FlatStorage.Get(settingsName, 1);

            if ( _selectedLevel == NEXT_LEVEL_ID )
                _selectedLevel = _nextLevel;

            // Must come after the loop, because GetFirstLevelForLevel divides by the number of
            // buttons in _menu.
            _firstLevel = GetFirstLevelForLevel( _selectedLevel );
            
            SetButtons();
        }

        protected override void OnUnload()
        { }

        protected override void OnUpdate()
        {
            KeyboardHelper.UpdateState();
            _guiManager.Update(GameState.Instance.CurrentTime);

            if (KeyboardHelper.IsClicked(Keys.Down))
            {
                for (int i = 0; i < _menu.Count; ++i)
                {
                    if (_menu[i].ControlState == GUIControlState.Selected)
                    {
                        // Buttons map to consecutive levels, so index i on the page is level
                        // _firstLevel + i.
                        int selectedLevel = _firstLevel + i;

                        // Down stops at the next unlocked level, so the selection never moves onto
                        // a locked one.
                        if ( _nextLevel == selectedLevel )
                            break;

                        // From the last button (level 40, say) the selection moves to 41, and the
                        // page is rebuilt to start at 41.
                        if ( i == _menu.Count - 1 )
                        {
                            _selectedLevel = selectedLevel + 1;
                            _firstLevel = GetFirstLevelForLevel( _selectedLevel );
                            SetButtons();
                        }
                        else
                        {
                            _selectedLevel = selectedLevel + 1;
                            _menu[i+1].ControlState = GUIControlState.Selected;
                            _menu[i].ControlState = GUIControlState.Normal;
                        }

                        break;
                    }
                }

                return;
            }
            else if (KeyboardHelper.IsClicked(Keys.Up))
            {
                for (int i = _menu.Count - 1; i >= 0; --i)
                {
                    if (_menu[i].ControlState == GUIControlState.Selected)
                    {
                        int selectedLevel = _firstLevel + i;

                        // Level 1 is the lowest, so Up does nothing there.
                        if ( selectedLevel == 1 )
                            break;
                        
                        // On a page's first button the previous page is loaded with its last level
                        // selected: from 41 the selection goes to 40 on the page that starts at 1.
                        if ( selectedLevel == _firstLevel )
                        {
                            _selectedLevel = selectedLevel - 1;
                            _firstLevel = GetFirstLevelForLevel( _selectedLevel );
                            SetButtons();
                        }
                        else
                        {
                            _menu[i].ControlState = GUIControlState.Normal;
                            _menu[i-1].ControlState = GUIControlState.Selected;
                            _selectedLevel = selectedLevel - 1;
                        }
                        break;
                    }
                }
                return;
            }
            else if (KeyboardHelper.IsClicked(Keys.Enter))
            {
                for (int i = _menu.Count - 1; i >= 0; --i)
                {
                    if (_menu[i].ControlState == GUIControlState.Selected)
                    {
                        // Tag equals i here, so this is the same level number as _firstLevel + i.
                        int levelSelected = _firstLevel + (int)_menu[i].Tag;

                        _selectedLevel = levelSelected;

                        // Picking the next unlocked level resets to NEXT_LEVEL_ID, so the next
                        // OnLoad selects whatever stored next level exists then instead of this
                        // fixed number.
                        if ( _selectedLevel == _nextLevel )
                            _selectedLevel = NEXT_LEVEL_ID;

                        SceneManager.Push( new GameScene( levelSelected, _difficulty ),
                                           new FadeSceneTransition( Renderer ) );

                        break;
                    }
                }

                return;
            }
            else if (KeyboardHelper.IsClicked(Keys.Escape))
            {
                SceneManager.Pop(new FadeSceneTransition( Renderer ));
            }
        }

        private void SetButtons()
        {
            for ( int i = 0 ; i < _menu.Count ; ++i )
            {
                int level = _firstLevel + i;

                _menu[i].Label.Text = level.ToString();

                // Disabled or Normal is set first and then overridden by Selected, so the selected
                // level is highlighted even when it is also locked.
                if ( level > _nextLevel )
                {
                    _menu[i].ControlState = GUIControlState.Disabled;
                }
                else
                {
                    _menu[i].ControlState = GUIControlState.Normal;
                }
                if ( level == _selectedLevel )
                {
                    _menu[i].ControlState = GUIControlState.Selected;
                }
            }
        }

        private int GetFirstLevelForLevel( int levelId )
        {
            // Pages are _menu.Count (40) levels long and start at 1, 41, 81 and so on: level 40
            // gives (39 / 40) * 40 + 1 = 1, and level 41 gives 41.
            return ((levelId - 1) / _menu.Count) * _menu.Count + 1;
        }
    }
}
