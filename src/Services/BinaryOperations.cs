/*
 * Saves and loads a serializable object at a file path with BinaryFormatter; each call opens its
 * own FileStream, closed by the using block.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


namespace Assets.Scripts.Services
{
    public static class BinaryOperations
    {
        public static void SerializeData<T>(T data, string path)
        {
            BinaryFormatter formatter = new BinaryFormatter();

            using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate))
            {
                formatter.Serialize(fs, data);
            }
        }

        public static T DeserializedData<T>(string path)
        {
            BinaryFormatter formatter = new BinaryFormatter();

            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                // The cast throws InvalidCastException if the stored object is not a T.
                return (T)formatter.Deserialize(fs);
            }
        }
    }
}
