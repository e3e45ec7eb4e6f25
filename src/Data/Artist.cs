namespace MPMusicVids.Data
{
    /// <summary>
    /// An artist as stored in the artists table.
    /// </summary>
    public class Artist
    {
        public int ID;
        public string Name;
        public string Bio;
        public string Image;

        public Artist(int id, string name, string bio, string image)
        {
            ID = id;
            Name = name;
            Bio = bio;
            Image = image;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
