// Stand-in for the mobile ads service: a blank rewarded video that loads at once and, when shown,
// plays (a line on standard output), reports the earned reward and loads the next one.
using System;

namespace Ads
{
    public class RewardedVideo
    {
        public bool IsLoaded { get; private set; }
        public event Action OnRewarded;

        public void Load() => IsLoaded = true;

        public void Show()
        {
            if (!IsLoaded) return;
            Console.WriteLine("Ads: rewarded video played");
            OnRewarded?.Invoke();
            Load();
        }
    }
}
