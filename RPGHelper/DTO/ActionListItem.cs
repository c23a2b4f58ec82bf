using System;
using System.Collections.Generic;

namespace RPGHelper.Game.DTO
{
    /// <summary>
    /// An open action as the Actions list shows it; the first actor id is the acting player.
    /// </summary>
    public class ActionListItem
    {
        public Guid Guid { get; set; }
        public string Description { get; set; }
        public List<string> ActorIds { get; set; }
    }
}
