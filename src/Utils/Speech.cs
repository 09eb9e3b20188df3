/*
 * Speaks text asynchronously through one shared SpeechSynthesizer, created on first use with its
 * rate from app settings, full volume and, if selection succeeds, the configured voice.
 */
using System.Configuration;
using System.Speech.Synthesis;

namespace W.Client.Utils
{
    public class Speech
    {
        static SpeechSynthesizer speak;
        private static void Init()
        {
            speak = new SpeechSynthesizer();

            // If int.Parse throws, speak is already assigned, so later calls skip Init.
            speak.Rate = int.Parse(ConfigurationManager.AppSettings["Speech.Rate"]);
            speak.Volume = 100;
            try
            {
                speak.SelectVoice(ConfigurationManager.AppSettings["Speech.Voice"]);
            }
            catch 
            {
           
            }
        }

        public static void SpeakAsync(string message)
        {
            if (speak == null)
            {
                Init();
            }
            speak.SpeakAsync(message);
        }
    }
}
