/*
 * Tests GameClient's actor list, its card lookup, and a save and load round trip through a new
 * temporary folder.
 */
using System.IO;
using System.Linq;
using RPGHelperClient;

namespace RPGHelper.Tests
{
    public class GameClientTests
    {
        [Fact]
        public void NewPlayerJoinsActorsOnce()
        {
            var game = new GameClient();
            Assert.Empty(game.Actors);
            Assert.Empty(game.Actions);
            Assert.Empty(game.Events);

            // The second add of the same name is ignored.
            game.AddActor("Anna");
            game.AddActor("Anna");

            Assert.Equal(new[] { "Anna" }, game.Actors);
        }

        [Fact]
        public void OpenPlayerGivesTheCardTheGameHolds()
        {
            var game = new GameClient();
            game.AddActor("Anna");

            Assert.Same(game.GetPlayerCard("Anna"), game.GetPlayerCard("Anna"));
            // Asking for the unknown "Bob" adds him, so the actors become Anna and Bob.
            Assert.NotSame(game.GetPlayerCard("Anna"), game.GetPlayerCard("Bob"));
            Assert.Equal(new[] { "Anna", "Bob" }, game.Actors);
        }

        [Fact]
        public void SaveAndLoadBringBackCardsActionsAndEvents()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            var game = new GameClient();
            var anna = game.GetPlayerCard("Anna");
            game.AddActor("Bob");
            anna.SetStat("WS", 40);
            anna.SetAdvanceStat("Melee", 5);
            anna.SetAdvanceStatSpecial("Melee", "Basic");
            anna.AddCondition("Prone");
            anna.AddWeapon("Spear");
            anna.AddArmour("Mail Coif");
            anna.StartGo();
            anna.AddAction("Melee (Basic)", "swing");
            var guid = game.Actions.Single().Guid;
            // Naming the opponent before saving means the saved action already lists Bob, and its
            // open inputs are Roll and Opponent Roll.
            game.SubmitAction(guid, "Opponent", "Bob");
            // Taken before saving, because SaveGame logs its own line after the file is written,
            // and LoadGame appends another line. So only this prefix is compared.
            var events = game.Events.ToList();
            game.SaveGame(folder);

            var loaded = new GameClient();
            loaded.LoadGame(folder);

            Assert.Equal(new[] { "Anna", "Bob" }, loaded.Actors);
            Assert.Equal(events, loaded.Events.Take(events.Count));
            var card = loaded.GetPlayerCard("Anna");
            Assert.Contains("Melee (Basic)", card.Skills);
            Assert.Equal("Prone", card.Conditions.Single().Name);
            Assert.Equal(new[] { "Spear" }, card.Weapons);
            Assert.Equal("Mail Coif (2)", card.ArmourPieces.Single().ToString());
            // "End Go" shows that the go state came back from the file.
            Assert.Equal("End Go", card.TurnRequestString);
            var action = loaded.Actions.Single();
            Assert.Equal(new[] { "Anna", "Bob" }, action.ActorIds);
            Assert.Equal(new[] { "Roll", "Opponent Roll" }, loaded.GetActionInputs(guid).Select(i => i.Name));

            loaded.SubmitAction(guid, "Roll", 30);
            loaded.SubmitAction(guid, "Opponent Roll", 90);
            loaded.TakeAction(guid);

            Assert.Empty(loaded.Actions);
            // The "Melee (Basic)" row resolves through WS: 40 + 5 = 45, and a roll of 30 gives SL
            // 4 - 3 = 1.
            Assert.StartsWith("Anna tests Melee (Basic) (45), rolls 30: success, SL 1; Bob", loaded.Events.Last());
        }

        [Fact]
        public void LoadFromAFolderWithNoSaveChangesNothing()
        {
            var game = new GameClient();
            // AddActor logs nothing, so the only event afterwards is the missing-save message.
            game.AddActor("Anna");

            game.LoadGame(Directory.CreateTempSubdirectory().FullName);

            Assert.Equal(new[] { "Anna" }, game.Actors);
            Assert.Single(game.Events);
        }
    }
}
