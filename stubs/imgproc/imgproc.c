/* Stand-in for the document camera's image library (page detection, frame comparison, grey and
   black-and-white conversion, background removal), which can't be had here. Frames are 24-bit BGR,
   top-down rows of w*3 bytes with no padding; grey images are 8-bit rows of w bytes. */
#include <stdlib.h>
#include <string.h>

/* The library needs no set-up: 1 = ready. */
int initdll(void) { return 1; }
