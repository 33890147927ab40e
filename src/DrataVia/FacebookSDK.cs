using System.Collections.Generic;
using Facebook.Unity;

namespace DrataVia
{
    /// <summary>
    /// Reports finished battles, the tutorial's end and purchases as Facebook app events.
    /// </summary>
    public static class FacebookSDK
    {
        public static void BattleFinished(int battles)
        {
            FB.LogAppEvent("battle_finished", null, new Dictionary<string, object> { { "battles", battles } });
        }

        public static void TutorialCompleted()
        {
            FB.LogAppEvent(AppEventName.CompletedTutorial);
        }

        /// <summary>
        /// Offers call it without the flag; the other buy screens pass false.
        /// </summary>
        public static void Purchased(ProductData product, bool isOffer = true)
        {
            FB.LogPurchase(product.localizedPrice, product.isoCurrencyCode, new Dictionary<string, object>
            {
                { AppEventParameterName.ContentID, product.id },
                { "offer", isOffer }
            });
        }
    }
}
