// Stand-in for the Anti-Cheat Toolkit's obscured types (not shipped): each holds its value
// plainly, with implicit conversions both ways, so the game's arithmetic reads as with int/float.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        readonly int value;
        ObscuredInt(int v) { value = v; }
        public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
        public static implicit operator int(ObscuredInt o) { return o.value; }
        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredFloat
    {
        readonly float value;
        ObscuredFloat(float v) { value = v; }
        public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
        public static implicit operator float(ObscuredFloat o) { return o.value; }
        public override string ToString() { return value.ToString(); }
    }
}
