using System.Collections.Generic;
using System.Linq;
using RPGHelper.Game.DTO;

namespace RPGControls
{
    public static class InputControlCreator
    {
        /// <summary>
        /// One input control for each action input, in the order given.
        /// </summary>
        public static List<InputControl> GetControls(List<ActionInput> inputs)
        {
            return inputs.Select(i => new InputControl(i)).ToList();
        }
    }
}
