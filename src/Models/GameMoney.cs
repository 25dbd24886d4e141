/*
 * Keeps the player's money on the network user record as an AES-encrypted string. It converts the
 * value to and from int and raises OnMoneyChanged each time a new amount is written.
 */
using Controllers;
using WorkWithFiles;
using System;
using Network;

namespace Models
{
    public class GameMoney
    {
        public Action<int> OnMoneyChanged;
        private GameManager _gameManager;


        public GameMoney(GameManager gameManager)
        {
            _gameManager = gameManager;

        }
        
        public void WriteMoney(int newMoneyAmount, int delta)
        {
            var user = _gameManager.NetworkService.User;
            user.Money = AES.Encrypt(newMoneyAmount.ToString(), "YOUR_AES_KEY_16B");
            if (OnMoneyChanged != null) OnMoneyChanged(newMoneyAmount);
            // A positive delta is recorded as a transaction. With LastTransactionId 4 and delta
            // 100, the id becomes 5, "5-100" is appended to RealInAppAnalytics, and
            // BoughtItemsAfterInApp is reset to 0.
            if (delta > 0)
            {
                user.LastTransactionId += 1;
                user.RealInAppAnalytics.Add(_gameManager.NetworkService.User.LastTransactionId + "-" + delta);
                user.BoughtItemsAfterInApp = 0;
            }
        }

        public int GetMoneyAmount()
        {
            // Must use the same key string as WriteMoney. The decrypted text is then parsed with
            // Convert.ToInt32.
            var sMoney = AES.Decrypt(_gameManager.NetworkService.User.Money, "YOUR_AES_KEY_16B");
            return Convert.ToInt32(sMoney);
        }
    }
}
