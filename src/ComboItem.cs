/*
 * Pairs an id with a value for list controls; ToString shows "id, value", the text a ComboBox
 * displays for it.
 */
namespace IxteVex
{
    public class ComboItem
    {
        public string Id;
        public string Value;

        public ComboItem()
        {

        }
        public ComboItem(string id, string value)
        {
            Id = id;
            Value = value;
        }

        public override string ToString()
        {
            return Id + ", " + Value;
        }
    }
}
