/*
 * Assigns a fixed integer code to each kind of circuit element.
 */
namespace Logic_Circuit_Designer
{
    internal enum Tipuri
    {
        /// <summary>
        /// Codes start at one, so a default zero matches no member.
        /// </summary>
        AND = 1,
        OR = 2,
        NAND = 3,
        NOR = 4,
        NOT = 5,
        XOR = 6,
        NXOR = 7,
        BUT = 8,
        LED = 9,
        MOD = 10,
        SSD = 11,
        INP = 12,
        CLK = 13,
        NUL = 14
    }
}
