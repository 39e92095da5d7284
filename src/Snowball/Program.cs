/*
 * Main runs a single Game1, which blocks in Run until the game exits, then disposes it.
 */
using Microsoft.Xna.Framework;
using System;

namespace Snowball {
    internal static class Program {
        private static Game1 game;

        internal static void RunGame() {
            game = new Game1();
            game.Run();
            game.Dispose();
        }

        [STAThread]
        private static void Main(string[] args) {
            RunGame();
        }
    }
}
