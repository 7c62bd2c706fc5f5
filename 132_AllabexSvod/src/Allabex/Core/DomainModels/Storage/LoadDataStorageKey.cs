namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// The key loaded data is kept under on the client (<see cref="LoadDataStorage"/>): the entity the data is of, its name
    /// and up to three further parts that tell apart data of one entity (null: none).
    /// </summary>
    public class LoadDataStorageKey
    {
        public LoadDataStorageKey(string entityID, string name, object part1, object part2, object part3)
        {
            EntityID = entityID;
            Name = name;
            Part1 = part1;
            Part2 = part2;
            Part3 = part3;
        }

        public string EntityID { get; }

        public string Name { get; }

        public object Part1 { get; }

        public object Part2 { get; }

        public object Part3 { get; }

        public override bool Equals(object obj)
        {
            var other = obj as LoadDataStorageKey;
            return other != null && other.EntityID == EntityID && other.Name == Name
                && Equals(other.Part1, Part1) && Equals(other.Part2, Part2) && Equals(other.Part3, Part3);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(EntityID, Name, Part1, Part2, Part3);
        }
    }
}
