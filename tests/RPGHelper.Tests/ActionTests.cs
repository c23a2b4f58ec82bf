/*
 * Tests actions from a card's AddAction through GameClient.SubmitAction and TakeAction, using
 * players Anna and Bob in one game. The setup gives Anna Melee 45 (WS 40 plus 5 advances) and Bob
 * Melee 30 (WS 30, no Melee advances), and the tests check the logged results against these
 * values.
 */
using System;
using System.Linq;
using RPGHelperClient;

namespace RPGHelper.Tests
{
    public class ActionTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with a fresh game.
        /// </summary>
        private readonly GameClient game = new GameClient();
        private readonly PlayerCardClient anna;
        private readonly PlayerCardClient bob;

        public ActionTests()
        {
            this.anna = this.game.GetPlayerCard("Anna");
            this.bob = this.game.GetPlayerCard("Bob");
            this.anna.SetStat("WS", 40);
            this.anna.SetAdvanceStat("Melee", 5);
            this.bob.SetStat("WS", 30);
        }

        [Fact]
        public void ActAddsAnActionWithThePlayerAsActor()
        {
            this.anna.AddAction("Melee", "swing");

            var action = this.game.Actions.Single();
            Assert.Equal(new[] { "Anna" }, action.ActorIds);
            Assert.Equal("Anna: Melee - swing", action.Description);
            var inputs = this.game.GetActionInputs(action.Guid);
            Assert.Equal(new[] { "Opponent", "Roll" }, inputs.Select(i => i.Name));
            Assert.Equal(new[] { false, true }, inputs.Select(i => i.Number));
            Assert.DoesNotContain(inputs, i => i.Opponent);
        }

        [Fact]
        public void UnopposedTestResolvesOnceTheRollIsIn()
        {
            var changes = 0;
            this.game.PropertyChanged += (s, e) => changes++;
            var guid = this.Act();

            // Only Roll is given, so Opponent stays open. TakeAction still resolves, because no
            // opponent was named. SL is 45/10 - 23/10 = 4 - 2 = 2.
            this.Submit(guid, false, ("Roll", 23));

            Assert.Empty(this.game.Actions);
            Assert.Empty(this.game.GetActionInputs(guid));
            Assert.Equal("Anna tests Melee (45), rolls 23: success, SL 2", this.game.Events.Last());
            // One change each from AddAction, the Roll submit and TakeAction.
            Assert.Equal(3, changes);
        }

        [Fact]
        public void OpposedTestHasAWinnerOrADraw()
        {
            this.bob.SetAdvanceStat("Melee", 20);
            // The rename moves Bob's 20 advances to "Melee (Basic)", but the action tests "Melee",
            // so Bob's value stays at 30.
            this.bob.SetAdvanceStatSpecial("Melee", "Basic");
            var guid = this.Act();

            // The accepted opponent adds Bob as an actor and an opponent-side roll input.
            // TakeAction then waits for that roll.
            this.Submit(guid, false, ("Opponent", "Bob"), ("Roll", 23));
            Assert.Equal(new[] { "Anna", "Bob" }, this.game.Actions.Single().ActorIds);
            Assert.Equal("Opponent Roll", this.game.GetActionInputs(guid).Single(i => i.Opponent).Name);
            // Bob's SL is 3 - 5 = -2, a failure; Anna's 2 is higher, so Anna wins.
            this.Submit(guid, true, ("Opponent Roll", 50));

            Assert.Equal("Anna tests Melee (45), rolls 23: success, SL 2; Bob tests Melee (30), rolls 50: failure, SL -2; Anna wins", this.game.Events.Last());

            guid = this.Act();
            // Rolling exactly the value succeeds with SL 4 - 4 = 0, and Bob's 30 against 30 also
            // gives 0, so the result is a draw.
            this.Submit(guid, false, ("Opponent", "Bob"), ("Roll", 45));
            this.Submit(guid, true, ("Opponent Roll", 30));

            Assert.EndsWith("rolls 45: success, SL 0; Bob tests Melee (30), rolls 30: success, SL 0; a draw", this.game.Events.Last());
            Assert.Empty(this.game.Actions);
        }

        [Fact]
        public void RefusedValuesAreLoggedAndTheInputStays()
        {
            var guid = this.Act();
            var events = this.game.Events.Count;

            // "Zed" is not an actor and 0 is below 1, so both values are refused and each logs one
            // event.
            this.Submit(guid, false, ("Opponent", "Zed"), ("Roll", 0));
            // Anna is the acting player and 101 is above 100, so both are refused. TakeAction logs
            // nothing, because no roll is stored.
            this.Submit(guid, false, ("Opponent", "Anna"), ("Roll", 101));

            Assert.Equal(events + 4, this.game.Events.Count);
            Assert.Equal(new[] { "Opponent", "Roll" }, this.game.GetActionInputs(guid).Select(i => i.Name));
            Assert.Equal(new[] { "Anna" }, this.game.Actions.Single().ActorIds);
        }

        [Fact]
        public void UnknownActionHasNoInputs()
        {
            Assert.Empty(this.game.GetActionInputs(Guid.NewGuid()));
        }

        private Guid Act()
        {
            this.anna.AddAction("Melee", "swing");
            return this.game.Actions.Last().Guid;
        }

        /// <summary>
        /// Submits one side's inputs as ActionWindow's Submit buttons do: each input with a value is
        /// submitted, then the action is taken.
        /// </summary>
        private void Submit(Guid guid, bool opponent, params (string Name, object Value)[] values)
        {
            // GetActionInputs returns a copy, so the opponent roll input added inside this loop is
            // not enumerated here.
            foreach (var input in this.game.GetActionInputs(guid).Where(i => i.Opponent == opponent))
            {
                foreach (var value in values.Where(v => v.Name == input.Name))
                {
                    this.game.SubmitAction(guid, input.Name, value.Value);
                }
            }

            // Called every time; TakeAction returns without effect until the needed values are in.
            this.game.TakeAction(guid);
        }
    }
}
