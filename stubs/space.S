/* Stand-in game: 64 MB of its main module, right after its code, for the offsets the plugins
   read and write. It is in the first (code) mapping so GetBaseSize reports all of it. */
    .section .text.space, "ax", %progbits
    .globl standin_space
standin_space:
    .fill 0x4000000, 1, 0
