/*
 * Declares size enums for floats and signed or unsigned integers, and the six value kinds Object
 * through Null.
 */
namespace DalroNix {
    public enum FloatSize {

            Double,
            Single
    }

    public enum IntegerSize {
        UInt64,
        Int64,
        UInt32,
        Int32,
        UInt16,
        Int16,
        UInt8,
        Int8
    }

    public enum JObjectKind {
        Object,
        Array,
        String,
        Number,
        Boolean,
        Null
    }
}
