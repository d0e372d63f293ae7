// Stand-in (small working replacement) for the SmartFox client API: a room.
namespace Sfs2X.Entities
{
    public class Room
    {
        public Room(int id, string name, bool isGame)
        {
            Id = id;
            Name = name;
            IsGame = isGame;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public bool IsGame { get; private set; }
    }
}
