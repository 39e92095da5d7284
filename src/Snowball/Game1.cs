/*
 * Sets up the game window, the shared service objects and the loaded assets, and toggles full
 * screen on a key press. Initialize sizes the back buffer to 800 by 600 in full screen and pushes
 * MainScene as the first scene. LoadContent fills GameState.Instance with providers, then loads
 * each texture, atlas, sound and font through Content.Load, registers it with the
 * ResourcesProvider and stores the returned value in a static field under Data, grouped by the
 * scene that uses it. Update runs the base update first, then checks the F key each frame.
 */
using Microsoft.Xna.Framework;
namespace Snowball {
    public class Game1 : Raldavan.Game.GameEx {
        public Game1() : base("Content") {
        }
		
        protected override void Initialize() {
            base.Initialize();

            // Preferred sizes and IsFullScreen only take effect on ApplyChanges, so all three are
            // set before the single call below.
            Graphics.PreferredBackBufferWidth = 800;
            Graphics.PreferredBackBufferHeight = 600;
            Graphics.IsFullScreen = true;
            Graphics.ApplyChanges();

            // MainScene becomes the first scene on the stack once the display settings are
            // applied.
            SceneManager.Push(new MainScene());
        }

        protected override void Update(GameTime gameTime) {
            base.Update(gameTime);

            // IsClicked is true only in the frame the key goes down, so one press flips the mode
            // once; the same call switches full screen on and off.
            if (Raldavan.Game.Input.KeyboardHelper.IsClicked(Microsoft.Xna.Framework.Input.Keys.F)) {
                // ApplyChanges is needed here too, since flipping the flag alone would leave the
                // window unchanged.
                Graphics.IsFullScreen = !Graphics.IsFullScreen;
                Graphics.ApplyChanges();
            }
        }
		
        protected override void LoadContent() {
            base.LoadContent();

            // ImagesProvider and AudioProvider are built from the ResourcesProvider stored just
            // before them, so it must be created first; the graphics device provider wraps the
            // device owned by Graphics.
            Raldavan.Game.GameState.Instance.GraphicsDeviceProvider = new Raldavan.Game.GraphicsDeviceProvider(Graphics.GraphicsDevice);
            Raldavan.Game.GameState.Instance.ResourcesProvider = new Raldavan.Game.ResourcesProvider();
            Raldavan.Game.GameState.Instance.ImagesProvider = new Raldavan.Game.ImagesProvider(Raldavan.Game.GameState.Instance.ResourcesProvider);
            Raldavan.Game.GameState.Instance.AudioProvider = new Raldavan.Game.AudioProvider(Raldavan.Game.GameState.Instance.ResourcesProvider);
            Raldavan.Game.GameState.Instance.FlatStorage = new Raldavan.Game.Utils.SettingsFlatStorage();

            // Each AddResource call registers a loaded asset and its result is kept in a Data
            // field; the asset names passed to Content.Load must match built content, or
            // Content.Load throws.
            var resources = Raldavan.Game.GameState.Instance.ResourcesProvider;

            /// Main
            Data.Main.Images.Title = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("title"));
            Data.Main.Images.Background = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("main_background"));

            /// Game
			Data.Game.Images.Snowball_Forward_1 = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("snowball_forward_1"));
			Data.Game.Images.Snowball_Forward_2 = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("snowball_forward_2"));
			Data.Game.Images.Snowball_Forward_3 = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("snowball_forward_3"));
			Data.Game.Images.Snowball_Right_1 = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("snowball_right_1"));
			Data.Game.Images.Snowball_Right_2 = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("snowball_right_2"));
			Data.Game.Images.Snowball_Right_3 = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("snowball_right_3"));
			Data.Game.Images.Snowball_Left_1 = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("snowball_left_1"));
			Data.Game.Images.Snowball_Left_2 = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("snowball_left_2"));
			Data.Game.Images.Snowball_Left_3 = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("snowball_left_3"));
            // Tiles is split into an atlas of 192 by 192 pixel cells rather than kept as one
            // texture.
            Data.Game.Images.Tiles = resources.AddResource(new Raldavan.Game.Graphics.Texture2DAtlas(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("tiles"), 192, 192));
            Data.Game.Images.Bar_Health = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("bar_health"));
			
            // Sound effects go through the same resource provider as textures and fonts.
            Data.Game.Audio.Vapor = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("vapor"));
            Data.Game.Audio.Vapor_Grass = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("vapor_grass"));
            Data.Game.Audio.Vapor_Snow = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("vapor_snow"));

            /// Level Select
            Data.LevelSelect.Images.LevelButton_Normal = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("levelbutton_normal"));
            Data.LevelSelect.Images.LevelButton_Selected = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("levelbutton_selected"));

            /// Common
            Data.Common.Images.ButtonLarge_Normal = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("button_large_normal"));
            Data.Common.Images.ButtonLarge_Selected = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("button_large_selected"));

            // Three font sizes are shared across scenes through Data.Common.
            Data.Common.Fonts.Large = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("large_font"));
            Data.Common.Fonts.Normal = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("normal_font"));
            Data.Common.Fonts.Small = resources.AddResource(Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("small_font"));
        }
    }
}
