/*
 * Draws the title screen and runs a three-entry difficulty menu. OnLoad builds the title image, an
 * author label and a container holding three stacked buttons whose Tag is their difficulty, and
 * keeps the buttons in _menu for keyboard handling. OnUpdate moves the single Selected state up or
 * down with wraparound, pushes a LevelSelectScene for the selected difficulty on Enter, and exits
 * the game on Escape.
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
    public class MainScene : SceneTemplate
    {
        private IGUIManager _guiManager;
        /// <summary>
        /// Menu buttons in screen order, top to bottom; the Up and Down handlers step through this
        /// list by index and wrap at both ends.
        /// </summary>
        private IList<Button> _menu;

        public MainScene()
            : base(new SceneRenderer(Data.Common.Constants.SceneSize, ERenderStrategy.ScaleToFitRatio))
        {
        }

        protected override void OnDraw(SpriteBatchEx spriteBatch)
        {
            spriteBatch.GraphicsDevice.Clear(Data.Common.Colors.Background);

            // The background gets its own Begin/End pass before the GUI manager draws, so the
            // controls appear over it.
            spriteBatch.Begin();

            spriteBatch.Draw( Resources.FindResource<Texture2D>( Data.Main.Images.Background ),
                              Vector2.Zero, Color.White );

            spriteBatch.End();

            _guiManager.Draw(spriteBatch);
        }

        protected override void OnLoad()
        {
            _guiManager = new GUIManager(this);

            ImageView title = new ImageView();

            title.LoadImage( Images.FindImage( Data.Main.Images.Title ) );
            // Centred horizontally, with its centre 200 units from the top.
            title.CenterFrame( new Vector2( Renderer.Size.Width / 2, 200 ));
            _guiManager.Root.AddChild( title );

            //Author
            Label author = new Label();

            author.Text = "@snowdev";
            author.TextColor = Color.Black;
            author.Font = Resources.FindResource<SpriteFont>( Data.Common.Fonts.Small );
            author.VerticalAlignment = ETextAlignment.Center;
            author.HorizontalAlignment = ETextAlignment.Center;
            author.Frame = new Rectangle(0, Renderer.Size.Height- 100, Renderer.Size.Width, 100);

            //Menu
            _menu = new List<Button>();
            Texture2D buttonImage = Images.FindImage(Data.Common.Images.ButtonLarge_Normal);
            Texture2D buttonSelectedImage = Images.FindImage(Data.Common.Images.ButtonLarge_Selected);
            Container menu = new Container();


            // The container is one button wide and three buttons tall, centred horizontally, with
            // its bottom edge 30 units above the bottom of the scene.
            menu.Frame = new Rectangle( (Renderer.Size.Width - buttonImage.Width) / 2, Renderer.Size.Height - buttonImage.Height * 3 - 30,
                                         buttonImage.Width, buttonImage.Height * 3);

            TextButton easy = (TextButton)new TextButton().LoadImages( buttonImage,buttonSelectedImage );
            // Button centres are one button height apart, at half a height, one and a half and two
            // and a half, so the three buttons stack without gaps.
            easy.CenterFrame(new Vector2(easy.Frame.Width / 2, easy.Frame.Height / 2));
            easy.Label.HorizontalAlignment = ETextAlignment.Center;
            easy.Label.VerticalAlignment = ETextAlignment.Center;
            easy.Label.Font = Resources.FindResource<SpriteFont>( Data.Common.Fonts.Normal );
            // Only this label comes from SettingsHelper.GetNameForDifficulty; the other two are
            // set as literals below.
            easy.Label.Text = SettingsHelper.GetNameForDifficulty(ELevelDifficulty.Easy);
            easy.Label.TextColor = Microsoft.Xna.Framework.Color.Brown;
            // Exactly one button starts Selected; the Up, Down and Enter handlers all look for
            // that button.
            easy.ControlState = GUIControlState.Selected;
            // Tag holds the difficulty that Enter casts back and passes to LevelSelectScene.
            easy.Tag = ELevelDifficulty.Easy;

            menu.AddChild(easy);

            TextButton serious = (TextButton)new TextButton().LoadImages(buttonImage, buttonSelectedImage);
            serious.CenterFrame( new Vector2( serious.Frame.Width / 2, easy.Frame.Height + serious.Frame.Height / 2 ) );
            serious.Label.HorizontalAlignment = ETextAlignment.Center;
            serious.Label.VerticalAlignment = ETextAlignment.Center;
            serious.Label.Font = Resources.FindResource<SpriteFont>( Data.Common.Fonts.Normal );
            serious.Label.Text = "I AM SERIOUS";
            serious.Label.TextColor = Microsoft.Xna.Framework.Color.Brown;
            serious.Tag = ELevelDifficulty.Serious;

            menu.AddChild(serious);

            TextButton nomistake = (TextButton)new TextButton().LoadImages(buttonImage, buttonSelectedImage);
            // The third slot, below the second.
            nomistake.CenterFrame( new Vector2( nomistake.Frame.Width / 2, easy.Frame.Height + serious.Frame.Height + nomistake.Frame.Height / 2) );
            nomistake.Label.HorizontalAlignment = ETextAlignment.Center;
            nomistake.Label.VerticalAlignment = ETextAlignment.Center;
            nomistake.Label.Font = Resources.FindResource<SpriteFont>( Data.Common.Fonts.Normal );
            nomistake.Label.Text = "NO MISTAKES!";
            nomistake.Label.TextColor = Microsoft.Xna.Framework.Color.Brown;
            nomistake.Tag = ELevelDifficulty.NoMistake;

            menu.AddChild(nomistake);

            _guiManager.Root.AddChild(menu);
            // The author line is added after the menu, whose third button covers the bottom
            // 100 units, so it is drawn on top of it.
            _guiManager.Root.AddChild( author );

            //Add buttons to list
            _menu.Add(easy);
            _menu.Add(serious);
            _menu.Add(nomistake);
        }

        protected override void OnUnload()
        {
            // OnLoad creates a fresh manager, so nothing carries over between loads.
            _guiManager = null;
        }

        protected override void OnUpdate()
        {
            KeyboardHelper.UpdateState();
            _guiManager.Update(GameState.Instance.CurrentTime);

            //Switch menu entry
            if (KeyboardHelper.IsClicked(Keys.Down))
            {
                for (int i = 0; i < _menu.Count; i++)
                {
                    if (_menu[i].ControlState == GUIControlState.Selected)
                    {
                        _menu[i].ControlState = GUIControlState.Normal;
                        // Down wraps, so from the last button (index 2) it selects index 0.
                        _menu[(i + 1) % _menu.Count].ControlState = GUIControlState.Selected;
                        break;
                    }
                }
                return;
            }

            if (KeyboardHelper.IsClicked(Keys.Up))
            {
                for (int i = _menu.Count - 1; i >= 0; i--)
                {
                    if (_menu[i].ControlState == GUIControlState.Selected)
                    {
                        _menu[i].ControlState = GUIControlState.Normal;
                        // Up from index 0 wraps to the last button.
                        _menu[(i - 1 >= 0) ? i - 1 : _menu.Count - 1].ControlState = GUIControlState.Selected;
                        break;
                    }
                }
                return;
            }

            //Choose entry
            if (KeyboardHelper.IsClicked(Keys.Enter))
            {
                // Easy is used if no button is found in the Selected state.
                ELevelDifficulty difficulty = ELevelDifficulty.Easy;
                foreach (TextButton button in _menu)
                {
                    if (button.ControlState.Equals(GUIControlState.Selected))
                    {
                        difficulty = (ELevelDifficulty)button.Tag;
                        break;
                    }
                }
                SceneManager.Push( new LevelSelectScene( difficulty ),
                                   new FadeSceneTransition( Renderer ) );
                return;
            }

            //End
            if (KeyboardHelper.IsClicked(Keys.Escape))
            {
                // Unlike the level select screen, Escape here closes the game instead of popping a
                // scene.
                SceneManager.Game.Exit();
            }
        }
    }
}
