/*
 * Runs one level of a vertical scroller in which the level slides down the screen while the
 * snowball stays on the bottom tile row and steps sideways one column at a time. OnLoad must run
 * first: it builds the level, the entity world with the snowball, and the sound instance that the
 * other methods use. Each OnUpdate advances the GUI and the tweens, then calls whichever state
 * method _stateUpdater holds. StateUpdater_Play lowers _scrollValue, turns key presses into
 * sideways moves and charges health when the snowball enters a new tile. When health runs out or
 * the top is reached, a handler builds an end menu and switches _stateUpdater to
 * StateUpdater_Done, which drives that menu from the keyboard.
 */
namespace Snowball
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Raldavan.Game;
    using Raldavan.Game.ECS;
    using Raldavan.Game.Graphics;
    using Raldavan.Game.GUI;
    using Raldavan.Game.Input;
    using Raldavan.Game.Utils;

    public class GameScene : SceneTemplate
    {
        /// <summary>
        /// Health cost for entering one tile of each type. The magma and grass costs also set the
        /// extra starting health that OnLoad gives on easier difficulties.
        /// </summary>
        static int HEALTH_HURT_PER_ICE      = 1;
        static int HEALTH_HURT_PER_MAGMA    = 15;
        static int HEALTH_HURT_PER_GRASS    = 4;

        static int[] _healthDecreaseForFieldType = new int[]{
            HEALTH_HURT_PER_ICE,
            HEALTH_HURT_PER_MAGMA,
            HEALTH_HURT_PER_GRASS,
            0
        };

        /// <summary>
        /// Called once per OnUpdate. OnLoad sets it to StateUpdater_Play, and HandleGameWon or
        /// HandleGameLost switches it to StateUpdater_Done, so the play logic stops once an end
        /// menu exists.
        /// </summary>
        Action                      _stateUpdater;

        Entity                      _snowball;
        Animation                   _snowballForwardAnimation;
        Animation                   _snowballLeftAnimation;
        Animation                   _snowballRightAnimation;
        /// <summary>
        /// Tile column and row from the previous play frame. The current tile is compared against
        /// it to find tile changes. The row comes from the scroll value, not from the snowball's
        /// on-screen Y.
        /// </summary>
        Point                       _snowballTileLocation;
        World                       _world;

        SpriteFont                  _smallFont;
        Texture2DAtlas              _tiles;
        IGUIManager                 _guiManager;
        TweenManager                _tweens;

        Level                       _level;
        int                         _levelId;
        ELevelDifficulty            _difficulty;
        /// <summary>
        /// Distance in pixels from the level's top edge to the screen's bottom edge. It starts at
        /// _scrollValueBottom, falls every play frame, and the level is won once it reaches 0 or
        /// below.
        /// </summary>
        double                      _scrollValue;
        double                      _scrollValueBottom;
        /// <summary>
        /// Side of one square tile in pixels: screen width divided by level width, with integer
        /// division. For example, a width of 480 and 7 columns gives 68, which leaves 4 pixels
        /// unused on the right.
        /// </summary>
        int                         _fieldSize;

        /// <summary>
        /// Red flash started on magma. While it runs, further magma tiles start no new flash or
        /// sound, but their damage still applies.
        /// </summary>
        ITween                      _hitTween;

        SoundEffectInstance         _vaporSnowSE;
        /// <summary>
        /// Earliest total game time at which the ice sound may start again.
        /// </summary>
        double                      _vaporSnowSEPlayTime;

        /// <summary>
        /// End menu buttons in on-screen order, top first. Up/Down navigation moves the single
        /// Selected state along this list.
        /// </summary>
        IList<Button>               _doneMenu;


        protected override void OnDraw(SpriteBatchEx spriteBatch)
        {
            FPSHelper.CaptureDraw();


            // Render level
            spriteBatch.GraphicsDevice.Clear(Data.Common.Colors.Background);
            spriteBatch.Begin();

            // scrollOffset shifts the whole level so that the row at _scrollValue sits at the bottom
            // edge of the screen; as _scrollValue falls to 0 the top rows come into view.
            int scrollOffset = (int)_scrollValue - Renderer.Size.Height;
            // Fields is stored row by row. For example, with width 5, index 12 gives x = 2, y = 2.
            // Each value picks the atlas rectangle to draw, and every tile is drawn whether it is
            // on screen or not.
            for (int i = 0; i < _level.Fields.Length; ++i)
            {
                int x = i % _level.Width;
                int y = i / _level.Width;

                // Example: height 480, fieldSize 48 and a 10-row level give a starting scroll of
                // 480 and an offset of 0, so row 9 is drawn at y 432, flush with the bottom.
                Rectangle r = new Rectangle(x * _fieldSize, y * _fieldSize - scrollOffset, _fieldSize, _fieldSize);
                spriteBatch.Draw(_tiles.Texture, r, _tiles.RectAt(_level.Fields[i]), Color.White);
            }

            spriteBatch.End();


            // Render ECS
            _world.Draw(spriteBatch);


            // Render GUI
            spriteBatch.Begin();

            // Alpha of the full-screen red overlay follows the tween's current position, so the
            // flash fades with the tween.
            if (_hitTween != null && !_hitTween.IsStopped())
            {
                spriteBatch.FillRectangle(new Rectangle(0, 0, Renderer.Size.Width, Renderer.Size.Height), new Color(Color.Red, (float)_hitTween.Position));    
            }


            Texture2D healthBar = Resources.FindResource<Texture2D>(Data.Game.Images.Bar_Health);
            var health = _snowball.Find<HealthComponent>();
            // The bar is cropped from its middle, not its right end: both source and destination
            // rectangles are centred. Example: a 400-pixel bar at ratio 0.25 draws source x 150 to
            // 250 at the horizontal centre of the screen.
            int healthWidth = (int)(healthBar.Width * health.HealthRatio);
            spriteBatch.Draw(healthBar,
                new Rectangle((Renderer.Size.Width - healthWidth) / 2, 40, healthWidth, healthBar.Height),
                new Rectangle((healthBar.Width - healthWidth) / 2, 0, healthWidth, healthBar.Height), Color.White);

            spriteBatch.End();

            _guiManager.Draw(spriteBatch);
        }

        protected override void OnLoad()
        {
            FPSHelper.Reset();

            _guiManager = new GUIManager(this);
            _tweens = new TweenManager();

            _tiles = Resources.FindResource<Texture2DAtlas>(Data.Game.Images.Tiles);
            // Must come before anything below that reads _level or _fieldSize (sprite scale,
            // starting health, spawn position).
            PrepareLevel();

            _smallFont = Resources.FindResource<SpriteFont>(Data.Common.Fonts.Small);

            // Frame 2 is repeated so the cycle runs 1, 2, 3, 2 and loops back smoothly. The left
            // and right animations follow the same pattern.
            _snowballForwardAnimation   = new Animation(0.5, new Texture2DRef[]{
                Images.FindImage(Data.Game.Images.Snowball_Forward_1),
                Images.FindImage(Data.Game.Images.Snowball_Forward_2),
                Images.FindImage(Data.Game.Images.Snowball_Forward_3),
                Images.FindImage(Data.Game.Images.Snowball_Forward_2),
            });
            _snowballRightAnimation     = new Animation(0.5, new Texture2DRef[]{
                Images.FindImage(Data.Game.Images.Snowball_Right_1),
                Images.FindImage(Data.Game.Images.Snowball_Right_2),
                Images.FindImage(Data.Game.Images.Snowball_Right_3),
                Images.FindImage(Data.Game.Images.Snowball_Right_2),
            });
            _snowballLeftAnimation      = new Animation(0.5, new Texture2DRef[]{
                Images.FindImage(Data.Game.Images.Snowball_Left_1),
                Images.FindImage(Data.Game.Images.Snowball_Left_2),
                Images.FindImage(Data.Game.Images.Snowball_Left_3),
                Images.FindImage(Data.Game.Images.Snowball_Left_2),
            });

            _world = new World();
            _world.AddSystem(new Move2DSystem());
            _world.AddSystem(new Render2DSystem());
            _world.Update(0);

            // Sizes the sprite to half a tile, measured on the forward animation's frame width.
            // Example: fieldSize 64 and a 64-pixel frame give scale 0.5.
            float scale = (float)_fieldSize / (_snowballForwardAnimation.CurrentFrame.Texture.Width * 2);
            // Base health is one point per level row. Moving forward over ice costs 1 per row, and
            // only height - 1 rows are entered after the start, so an all-ice run ends with 1
            // point left. Easy adds room for three magma tiles (45); Serious adds one magma and
            // two grass tiles (23); other difficulties add nothing.
            int health = _level.Height;
            if (_difficulty.Equals(ELevelDifficulty.Easy))
            {
                health += 3 * HEALTH_HURT_PER_MAGMA;
            }
            else if (_difficulty.Equals(ELevelDifficulty.Serious))
            {
                health += HEALTH_HURT_PER_MAGMA + 2 * HEALTH_HURT_PER_GRASS;
            }
            // Spawns at the centre of column 0 on the bottom tile row of the screen. This matches
            // the start tile set in PrepareLevel, so the first play frame sees no tile change and
            // charges nothing.
            _snowball = _world.Spawn(new Transform2DComponent{
                    Location = new Vector2(_fieldSize / 2, Renderer.Size.Height - _fieldSize / 2),
                    Scale = new Vector2(scale, scale),
                },
                new AnimationComponent{ Animation = _snowballForwardAnimation },
                new HealthComponent{ Health = health, MaxHealth = health, HealthRatio = 1.0f });


            _stateUpdater = StateUpdater_Play;


            // Kept as an instance so its State can be checked before replaying the ice sound;
            // disposed in OnUnload.
            _vaporSnowSE = Resources.FindResource<SoundEffect>(Data.Game.Audio.Vapor_Snow).CreateInstance();

            _world.Update(0);
        }

        protected override void OnUnload()
        {
            _guiManager = null;
            _vaporSnowSE.Dispose();
        }

        protected override void OnUpdate()
        {
            FPSHelper.CaptureUpdate(GameState.Instance.CurrentTime.ElapsedGameTime.TotalSeconds);

            _guiManager.Update(GameState.Instance.CurrentTime);
            _tweens.Update(GameState.Instance.CurrentTime.ElapsedGameTime.TotalSeconds);


            // Keyboard state is refreshed before the state method runs, so IsClicked in
            // StateUpdater_Done sees this frame's presses. The Escape check below works in either
            // state.
            KeyboardHelper.UpdateState();
            _stateUpdater();

            if (KeyboardHelper.IsClicked(Keys.Escape))
            {
                SceneManager.Pop(new FadeSceneTransition(Renderer).SetFadeColor(Color.Red));
            }
        }

        void StateUpdater_Play()
        {
            double dt           = GameState.Instance.CurrentTime.ElapsedGameTime.TotalSeconds;
            double ct           = GameState.Instance.CurrentTime.TotalGameTime.TotalSeconds;
            var health          = _snowball.Find<HealthComponent>();
            double baseSpeed    = _fieldSize * 2;
            // The extra speed is added on top of baseSpeed, so the top speed is fieldSize * 6.
            double extraSpeed   = _fieldSize * 6 - baseSpeed;
            double maxHealthLoss = 0.7;
            // Speed rises linearly with lost health and caps once 70% is gone. Example with
            // fieldSize 64: full health gives 128 px/s, 35% lost gives 128 + 256 * 0.5 = 256, and
            // 70% or more lost gives 384.
            double speed        = baseSpeed + extraSpeed * Math.Min(1.0f - health.HealthRatio, maxHealthLoss) / maxHealthLoss;


            // Lowering the scroll makes the level appear to slide down, while the snowball keeps
            // its screen row.
            _scrollValue -= dt * speed;
            _world.Update(dt);


            // A new sideways step starts only when the snowball carries no Move2DComponent. While
            // one is present, arrow keys and the animation are left untouched. Left takes priority
            // when both keys are held.
            if (!_snowball.Contains<Move2DComponent>())
            {
                // Column of the snowball's centre. Example: fieldSize 64 and X 96 give column 1.
                // Steps are refused at column 0 to the left and at the last column to the right.
                int tile = (int)_snowball.Find<Transform2DComponent>().Location.X / _fieldSize;
                if (Keyboard.GetState().IsKeyDown(Keys.Left) && tile > 0)
                {
                    _snowball.Add(new Move2DComponent{
                            FromLocation = _snowball.Find<Transform2DComponent>().Location,
                            ToLocation = _snowball.Find<Transform2DComponent>().Location + new Vector2(-_fieldSize, 0),
                            Duration = 0.2
                        });

                    _snowball.Find<AnimationComponent>().SetAnimation(_snowballLeftAnimation);
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Right) && tile < _level.Width - 1)
                {
                    _snowball.Add(new Move2DComponent{
                            FromLocation = _snowball.Find<Transform2DComponent>().Location,
                            ToLocation = _snowball.Find<Transform2DComponent>().Location + new Vector2(_fieldSize, 0),
                            Duration = 0.2
                        });

                    _snowball.Find<AnimationComponent>().SetAnimation(_snowballRightAnimation);
                }
                else
                {
                    // No key held, or the move was blocked at an edge, so the forward animation
                    // resumes.
                    _snowball.Find<AnimationComponent>().SetAnimation(_snowballForwardAnimation);
                }
            }


            var snowballTransform = _snowball.Find<Transform2DComponent>();
            var snowballLocation  = snowballTransform.Location;
            // The snowball's centre sits half a tile above the screen bottom, so its level Y is
            // _scrollValue - fieldSize / 2. Example: fieldSize 64 and scroll 300 give (300 - 32) /
            // 64, truncated to row 4. During a slide the column switches when the centre crosses a
            // tile edge.
            var currentSnowballTileLocation = new Point((int)(snowballLocation.X / _fieldSize), (int)((_scrollValue - _fieldSize / 2) / _fieldSize));
            var currentFieldType  = Level.TypeForField(_level.FieldAt(currentSnowballTileLocation.X, currentSnowballTileLocation.Y));


            // Effects and damage apply only on the frame a new tile is entered; staying on a tile
            // costs nothing further.
            if (!currentSnowballTileLocation.Equals(_snowballTileLocation))
            {
                if (_hitTween == null || _hitTween.IsStopped())
                {
                    // Tile did changed
                    if (currentFieldType == EFieldType.Magma)
                    {
                        _hitTween = _tweens.Tween(0.25, 1, Easing.Sin);
                        Resources.FindResource<SoundEffect>(Data.Game.Audio.Vapor).Play();
                    }
                }

                if (currentFieldType == EFieldType.Grass)
                {
                    Resources.FindResource<SoundEffect>(Data.Game.Audio.Vapor_Grass).Play();
                }

                // A sideways step onto ice is free, and entering ice from the row below costs its
                // 1 point. Every other type is charged on every entry, sideways or forward.
                if (currentFieldType != EFieldType.Ice || currentSnowballTileLocation.Y != _snowballTileLocation.Y)
                {
                    // The field type's integer value indexes _healthDecreaseForFieldType, so the
                    // enum order must stay ice, magma, grass, then a zero-damage type; adding a
                    // type needs a matching entry or this throws.
                    health.Hurt(_healthDecreaseForFieldType[(int)currentFieldType]);
                }
            }
            

            // Repeats the ice sound while on ice. It starts only when not already playing and
            // after the throttle time. The throttle is half the time needed to scroll one tile:
            // fieldSize 64 at 128 px/s gives 0.25 s.
            if (currentFieldType == EFieldType.Ice)
            {
                if (!_vaporSnowSE.State.Equals(SoundState.Playing) && _vaporSnowSEPlayTime < ct)
                {
                    _vaporSnowSE.Play();
                    _vaporSnowSEPlayTime = ct + _fieldSize / (speed * 2.0);
                }
            }

            // Saved after all comparisons so the next frame compares against this frame's tile.
            _snowballTileLocation = currentSnowballTileLocation;


            // Health running out wins over reaching the top in the same frame: only one end
            // handler runs.
            if (!health.IsAlive())
            {
                HandleGameLost();
            }
            else if (_scrollValue <= 0)
            {
                HandleGameWon();
            }
        }

        void StateUpdater_Done()
        {
            // Only one of Down, Up or Enter is handled per frame. If no button is Selected, none
            // of the branches change anything.
            if (KeyboardHelper.IsClicked(Keys.Down))
            {
                for (int i = 0; i < _doneMenu.Count; ++i)
                {
                    if (_doneMenu[i].ControlState == GUIControlState.Selected)
                    {
                        _doneMenu[i].ControlState = GUIControlState.Normal;
                        // Wraps from the last button to the first: with two buttons, i = 1 selects
                        // (2) % 2 = 0.
                        _doneMenu[(i + 1) % _doneMenu.Count].ControlState = GUIControlState.Selected;
                        break;
                    }
                }
            }
            else if (KeyboardHelper.IsClicked(Keys.Up))
            {
                for (int i = 0; i < _doneMenu.Count; ++i)
                {
                    if (_doneMenu[i].ControlState == GUIControlState.Selected)
                    {
                        _doneMenu[i].ControlState = GUIControlState.Normal;
                        // Wraps from the first button to the last: with two buttons, i = 0 selects
                        // 2 - 1 = 1, and i = 1 selects 0.
                        _doneMenu[(i > 0 ? i : _doneMenu.Count) - 1].ControlState = GUIControlState.Selected;
                        break;
                    }
                }
            }
            else if (KeyboardHelper.IsClicked(Keys.Enter))
            {
                for (int i = 0; i < _doneMenu.Count; ++i)
                {
                    if (_doneMenu[i].ControlState == GUIControlState.Selected)
                    {
                        _doneMenu[i].OnClick();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the level id and difficulty; the level and world are built later in OnLoad.
        /// </summary>
        public GameScene(int levelId, ELevelDifficulty difficulty)
        : base(new SceneRenderer(Data.Common.Constants.SceneSize, ERenderStrategy.ScaleToFitRatio))
        {
            _levelId = levelId;
            _difficulty = difficulty;
        }

        void PrepareLevel()
        {
            _level = new LevelGenerator().Generate(_levelId);
            _fieldSize = Renderer.Size.Width / _level.Width;
            _scrollValueBottom = _level.Height * _fieldSize;
            _scrollValue = _scrollValueBottom;

            // Bottom row, leftmost column, which matches the snowball's spawn tile.
            _snowballTileLocation = new Point(0, _level.Height - 1);
        }

        void HandleGameWon()
        {
            string key = SettingsHelper.GetSettingsNameForDifficulty(_difficulty);

            // Progress for this difficulty moves to the next level id only when the stored value
            // equals the level just won. Example: stored 3, winning level 3 stores 4; winning
            // level 1 leaves 3.
            if (GameState.Instance.FlatStorage.Get<int>(key, _levelId) == _levelId)
            {
                GameState.Instance.FlatStorage.Set<int>(key, _levelId + 1);
            }

            Texture2D buttonImage = Resources.FindResource<Texture2D>(Data.Common.Images.ButtonLarge_Normal);
            Texture2D buttonSelectedImage = Resources.FindResource<Texture2D>(Data.Common.Images.ButtonLarge_Selected);

            Container container = new Container();
            container.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.5f);
            // The panel starts one screen height above the view. The tween slides it down: with
            // height 800, v = 0.5 puts it at y -400 and v = 1 at y 0.
            container.Frame = new Rectangle(0, -Renderer.Size.Height, Renderer.Size.Width, Renderer.Size.Height);
            _guiManager.Root.AddChild(container);
            _tweens.Tween(0.5, 1, Easing.Linear, v =>
                container.Frame = new Rectangle(0, (int)(-Renderer.Size.Height * (1.0 - v)), Renderer.Size.Width, Renderer.Size.Height));



            // All three labels share one 200-pixel band and differ only in vertical alignment
            // (top, centre, bottom), so they stack inside it.
            Label label = new Label();
            label.Text = "NEXT";
            label.Font = Resources.FindResource<SpriteFont>(Data.Common.Fonts.Large);
            label.TextColor = Color.White;
            label.HorizontalAlignment = ETextAlignment.Center;
            label.VerticalAlignment = ETextAlignment.Begin;
            label.Frame = new Rectangle(0, 200, Renderer.Size.Width, 200);
            container.AddChild(label);

            Label diffLabel = new Label();
            diffLabel.Text = SettingsHelper.GetNameForDifficulty(_difficulty);
            diffLabel.Font = Resources.FindResource<SpriteFont>(Data.Common.Fonts.Large);
            diffLabel.TextColor = Color.White;
            diffLabel.HorizontalAlignment = ETextAlignment.Center;
            diffLabel.VerticalAlignment = ETextAlignment.Center;
            diffLabel.Frame = label.Frame;
            container.AddChild(diffLabel);

            Label levelLabel = new Label();
            // Shows _levelId + 1, the same id that the continue button loads.
            levelLabel.Text = (_levelId + 1).ToString() + ".";
            levelLabel.Font = Resources.FindResource<SpriteFont>(Data.Common.Fonts.Large);
            levelLabel.TextColor = Color.White;
            levelLabel.HorizontalAlignment = ETextAlignment.Center;
            levelLabel.VerticalAlignment = ETextAlignment.End;
            levelLabel.Frame = label.Frame;
            container.AddChild(levelLabel);



            // Two button heights tall, centred at two thirds of the screen height. The buttons are
            // centred at half and one and a half button heights, so they stack without overlap.
            Container buttonsContainer = new Container();
            buttonsContainer.Frame = new Rectangle(0, 0, buttonImage.Width, buttonImage.Height * 2);
            buttonsContainer.CenterFrame(new Vector2(Renderer.Size.Width / 2, 2 * Renderer.Size.Height / 3));
            container.AddChild(buttonsContainer);

            TextButton nextButton = (TextButton)new TextButton().LoadImages(buttonImage, buttonSelectedImage);
            // Starts as the Selected button so StateUpdater_Done has something to move from and to
            // activate.
            nextButton.ControlState = GUIControlState.Selected;
            nextButton.CenterFrame(new Vector2(buttonImage.Width / 2, buttonImage.Height / 2));
            nextButton.Label.HorizontalAlignment = ETextAlignment.Center;
            nextButton.Label.VerticalAlignment = ETextAlignment.Center;
            nextButton.Label.Font = Resources.FindResource<SpriteFont>(Data.Common.Fonts.Normal);
            nextButton.Label.Text = "CONTINUE";
            nextButton.Label.TextColor = Color.Brown;
            nextButton.Click += ContinueButton_Click;
            buttonsContainer.AddChild(nextButton);


            TextButton quitButton = (TextButton)new TextButton().LoadImages(buttonImage, buttonSelectedImage);
            quitButton.CenterFrame(new Vector2(buttonImage.Width / 2, 3 * buttonImage.Height / 2));
            quitButton.Label.HorizontalAlignment = ETextAlignment.Center;
            quitButton.Label.VerticalAlignment = ETextAlignment.Center;
            quitButton.Label.Font = Resources.FindResource<SpriteFont>(Data.Common.Fonts.Normal);
            quitButton.Label.Text = "QUIT";
            quitButton.Label.TextColor = Color.Brown;
            quitButton.Click += QuitButton_Click;
            buttonsContainer.AddChild(quitButton);


            // List order sets the Up/Down order. The state switch comes last, so play logic stops
            // from the next update on.
            _doneMenu = new List<Button>{ nextButton, quitButton };
            _stateUpdater = StateUpdater_Done;
        }

        /// <summary>
        /// Builds the same sliding panel and two-button menu as HandleGameWon, but leaves stored
        /// progress unchanged and shows _levelId itself in a 100-pixel label band.
        /// </summary>
        void HandleGameLost()
        {
            Texture2D buttonImage = Resources.FindResource<Texture2D>(Data.Common.Images.ButtonLarge_Normal);
            Texture2D buttonSelectedImage = Resources.FindResource<Texture2D>(Data.Common.Images.ButtonLarge_Selected);

            Container container = new Container();
            container.BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.5f);
            container.Frame = new Rectangle(0, -Renderer.Size.Height, Renderer.Size.Width, Renderer.Size.Height);
            _guiManager.Root.AddChild(container);
            _tweens.Tween(0.5, 1, Easing.Linear, v =>
                container.Frame = new Rectangle(0, (int)(-Renderer.Size.Height * (1.0 - v)), Renderer.Size.Width, Renderer.Size.Height));

            Container buttonsContainer = new Container();
            buttonsContainer.Frame = new Rectangle(0, 0, buttonImage.Width, buttonImage.Height * 2);
            buttonsContainer.CenterFrame(new Vector2(Renderer.Size.Width / 2, 2 * Renderer.Size.Height / 3));
            container.AddChild(buttonsContainer);


            Label diffLabel = new Label();
            diffLabel.Text = SettingsHelper.GetNameForDifficulty(_difficulty);
            diffLabel.Font = Resources.FindResource<SpriteFont>(Data.Common.Fonts.Large);
            diffLabel.TextColor = Color.White;
            diffLabel.HorizontalAlignment = ETextAlignment.Center;
            diffLabel.VerticalAlignment = ETextAlignment.Begin;
            diffLabel.Frame = new Rectangle(0, 200, Renderer.Size.Width, 100);
            container.AddChild(diffLabel);

            Label levelLabel = new Label();
            levelLabel.Text = _levelId.ToString() + ".";
            levelLabel.Font = Resources.FindResource<SpriteFont>(Data.Common.Fonts.Large);
            levelLabel.TextColor = Color.White;
            levelLabel.HorizontalAlignment = ETextAlignment.Center;
            levelLabel.VerticalAlignment = ETextAlignment.End;
            levelLabel.Frame = diffLabel.Frame;
            container.AddChild(levelLabel);


            TextButton tryAgainButton = (TextButton)new TextButton().LoadImages(buttonImage, buttonSelectedImage);
            // Starts selected so the keyboard menu has a current button.
            tryAgainButton.ControlState = GUIControlState.Selected;
            tryAgainButton.CenterFrame(new Vector2(buttonImage.Width / 2, buttonImage.Height / 2));
            tryAgainButton.Label.HorizontalAlignment = ETextAlignment.Center;
            tryAgainButton.Label.VerticalAlignment = ETextAlignment.Center;
            tryAgainButton.Label.Font = Resources.FindResource<SpriteFont>(Data.Common.Fonts.Normal);
            tryAgainButton.Label.Text = "TRY AGAIN";
            tryAgainButton.Label.TextColor = Color.Brown;
            tryAgainButton.Click += TryAgainButton_Click;
            buttonsContainer.AddChild(tryAgainButton);

            TextButton quitButton = (TextButton)new TextButton().LoadImages(buttonImage, buttonSelectedImage);
            quitButton.CenterFrame(new Vector2(buttonImage.Width / 2, 3 * buttonImage.Height / 2));
            quitButton.Label.HorizontalAlignment = ETextAlignment.Center;
            quitButton.Label.VerticalAlignment = ETextAlignment.Center;
            quitButton.Label.Font = Resources.FindResource<SpriteFont>(Data.Common.Fonts.Normal);
            quitButton.Label.Text = "QUIT";
            quitButton.Label.TextColor = Color.Brown;
            quitButton.Click += QuitButton_Click;
            buttonsContainer.AddChild(quitButton);


            _doneMenu = new List<Button>{ tryAgainButton, quitButton };
            _stateUpdater = StateUpdater_Done;
        }

        void ContinueButton_Click(object sender, EventArgs args)
        {
            // Replaces this scene with a fresh scene for the next level id and the same
            // difficulty.
            SceneManager.Replace(new GameScene(_levelId + 1, _difficulty), new FadeSceneTransition(Renderer));
        }

        void QuitButton_Click(object sender, EventArgs args)
        {
            // Pops this scene, returning to whatever scene lies beneath it.
            SceneManager.Pop(new FadeSceneTransition(Renderer));
        }

        void TryAgainButton_Click(object sender, EventArgs args)
        {
            // Builds a new scene for the same level and difficulty, so health, scroll and the
            // snowball all start over.
            SceneManager.Replace(new GameScene(_levelId, _difficulty), new FadeSceneTransition(Renderer));
        }
    }
}
