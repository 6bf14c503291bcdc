using System.Collections.Generic;

namespace StealIth
{
    /// <summary>
    /// A run of story pages and levels; progress is the index of the next event to play.
    /// </summary>
    class Episode
    {
        public string name;
        public List<EpisodeEvent> events = new List<EpisodeEvent>();
        public int progress;
    }

    class EpisodeEvent
    {
        public string name;
        public EpisodeEventType type;

        public EpisodeEvent(string _name, EpisodeEventType _type)
        {
            name = _name;
            type = _type;
        }
    }
}
