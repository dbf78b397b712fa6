using System;
using System.Media;

namespace Battleground {
    /// <summary>
    /// Воспроизведение звуков для модели "Танковое сражение"
    /// </summary>
    class Sound {
        /// <summary>
        /// Воспроизвести растягивающийся после выстрела звук
        /// </summary>
        public static void PlayShoot() {
            // A new Random per call is seeded from the clock, so shots played in quick succession
            // can pick the same sound.
            Random rand = new Random();
            // The upper bound is exclusive, so the result is 1, 2 or 3, matching the three cases.
            int random = rand.Next(1, 4);
            SoundPlayer player = new SoundPlayer();
            switch (random) {
                case 1:
                    player.Stream = Properties.Resources.tank;
                    break;
                case 2:
                    player.Stream = Properties.Resources.tank_2;
                    break;
                case 3:
                    player.Stream = Properties.Resources.tank_3;
                    break;
            }
            // Play returns at once and plays on another thread; the player is not kept, so
            // overlapping shots are possible.
            player.Play();
        }

        /// <summary>
        /// Воспроизвести звук взрыва при попадании в цель
        /// </summary>
        public static void PlayBlast() {
            SoundPlayer player = new SoundPlayer();
            player.Stream = Properties.Resources.blast;
            player.Play();
        }
    }
}
