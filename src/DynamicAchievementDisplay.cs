/*
 * Shows the achievement just unlocked, chosen by RunTimeData.CategoryUnlock and IdUnlock, and
 * grants its reward once on Start. It finds the matching category, reports the unlock to Play
 * Games services when signed in, and fills the name and description text meshes and the Facebook
 * post message. It then passes the parsed reward value to gainCard, gainToken or gainCoin, each of
 * which writes the reward text and updates the player's data.
 */
using UnityEngine;

public class DynamicAchievementDisplay : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        tk2dTextMesh name = transform.FindChild("Name").GetComponent<tk2dTextMesh>();
        tk2dTextMesh reward = transform.FindChild("Reward").GetComponent<tk2dTextMesh>();
        tk2dTextMesh description = transform.FindChild("Description").GetComponent<tk2dTextMesh>();

        // Only the first category that matches CategoryUnlock is used; if none matches, the texts
        // stay as they are and nothing is granted.
        foreach (sAchievementCategory category in RunTimeData.AchievementList)
        {
            if (category.category == RunTimeData.CategoryUnlock)
            {
                if (PlayGameServices.isSignedIn())
                {
                    PlayGameServices.unlockAchievement(PGSAndroid.Instance.getHash(RunTimeData.CategoryUnlock, RunTimeData.IdUnlock), true);
                }
                name.text = "\"" + category.achievementList[RunTimeData.IdUnlock].name + "\"";
                name.Commit();
                description.text = category.achievementList[RunTimeData.IdUnlock].descr;
                description.Commit();
                transform.FindChild("FBPost").GetComponent<FacebookPostButton>().MsgToPost = "I have just unlocked " + name.text + ", can you do the same?";

                // rewardValue is parsed as an int for every reward type; for a card it is a card
                // index, and otherwise it is an amount. Any type other than CARD or TOKEN is paid
                // as coins. Text that is not an integer makes int.Parse throw before any reward is
                // given.
                switch (category.achievementList[RunTimeData.IdUnlock].rewardType)
                {
                    case sAchievement.eReward.CARD:
                        gainCard(int.Parse(category.achievementList[RunTimeData.IdUnlock].rewardValue), reward);
                        break;
                    case sAchievement.eReward.TOKEN:
                        gainToken(int.Parse(category.achievementList[RunTimeData.IdUnlock].rewardValue), reward);
                        break;
                    default:
                        gainCoin(int.Parse(category.achievementList[RunTimeData.IdUnlock].rewardValue), reward);
                        break;
                }
                break;
            }
        }
    }

    private void gainCoin(int quantity, tk2dTextMesh txt)
    {
        txt.text = quantity.ToString() + getLocalizedCoinText();
        txt.Commit();
        // The amount is cast to uint, and no save call follows this money change in this method,
        // unlike the token and card paths.
        RunTimeData.Money += (uint)quantity;
    }

    private void gainToken(int quantity, tk2dTextMesh txt)
    {
        txt.text = quantity.ToString() + getLocalizedTokenText();
        txt.Commit();
        RunTimeData.Token += (uint)quantity;
        // Tokens are saved right after they are added.
        SaveManager.SaveToken();
    }

    /// <summary>
    /// cardId is an index into RunTimeData.CardData. One copy of that card is
    /// added: Nb goes up if it is already owned, otherwise it enters the collection at level_min
    /// with 0 XP.
    /// </summary>
    private void gainCard(int cardId, tk2dTextMesh txt)
    {
        txt.text = getLocalizedCardText(cardId);
        txt.Commit();
        if (BoosterCreation.isCardInCollection(RunTimeData.CardData[cardId]) > -1)
        {
            RunTimeData.GetPlayerCardFromCardData(RunTimeData.CardData[cardId]).Nb += 1;
        }
        else
        {
            sPlayerCard newCard = new sPlayerCard();
            newCard.Card = RunTimeData.CardData[cardId];
            newCard.Level = newCard.Card.level_min;
            newCard.Nb = 1;
            newCard.XP = 0;
            RunTimeData.PlayerCollection.Add(newCard);
        }
        // The collection is saved in both cases.
        SaveManager.SaveCollection();
    }

    /// <summary>
    /// Each localized helper returns French for a French system language and English otherwise. The
    /// coin and token strings start with a space so they follow the number, e.g. 200 becomes "200
    /// coins".
    /// </summary>
    private string getLocalizedCoinText()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                return " pieces";
            default:
                return " coins";
        }
    }

    private string getLocalizedTokenText()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                return " jeton";
            default:
                return " token";
        }
    }

    private string getLocalizedCardText(int cardId)
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                return "carte " + RunTimeData.CardData[cardId].name;
            default:
                return RunTimeData.CardData[cardId].name + " card";
        }
    }
}
