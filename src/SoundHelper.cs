/*
 * Plays one sound file through a ring of MediaElement copies added to a canvas, so a new play can
 * start while earlier copies are still sounding. Each copy autoplays muted on load and is unmuted
 * to half volume when that first run ends. After that, Play restarts the copies in turn.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace SortTheFoobars
{
    public class SoundHelper
    {
        private static int _soundId = 0;
        private List<MediaElement> _sounds;
        private int _currentSoundIndex = 0;
        public bool LoopSound { get; set; }

        public SoundHelper(Canvas container, string soundFile, int numBuffers)
        {
            _sounds = new List<MediaElement>();

            for (int count = 0; count < numBuffers; count++)
            {
                _soundId++;

                MediaElement theSound = new MediaElement();
                // Volume 0 together with AutoPlay lets each copy load and play once silently;
                // theSound_MediaEnded raises the volume to 0.5 afterwards.
                theSound.Volume = 0d;
                theSound.AutoPlay = true;
                theSound.Source = new Uri(soundFile, UriKind.Relative);
                _sounds.Add(theSound);
                theSound.MediaEnded += theSound_MediaEnded;
                container.Children.Add(theSound);
            }
        }

        void theSound_MediaEnded(object sender, EventArgs e)
        {
            MediaElement element = sender as MediaElement;
            // Only the first end after loading changes the volume; later ends leave it as it is.
            if (element.Volume == 0)
                element.Volume = 0.5;
            // Looping rewinds and restarts the copy that ended.
            if (LoopSound)
            {
                element.Stop();
                element.Play();
            }
        }

        public void Play()
        {
            _sounds[_currentSoundIndex].Stop();
            _sounds[_currentSoundIndex].Play();
            // Round robin: with 3 buffers the index goes 0, 1, 2, 0. With zero buffers, the
            // indexing above throws.
            _currentSoundIndex = (_currentSoundIndex + 1) % _sounds.Count;
        }


        public void Stop()
        {
            foreach (MediaElement sound in _sounds)
                sound.Stop();
        }
    }
}
