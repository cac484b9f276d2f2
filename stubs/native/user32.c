/*
 * Stand-in for User32.dll's SendMessage, used because the Windows API cannot be had here. The
 * forms only send EM_SETTABSTOPS to their log box; Mono's text box keeps its own tab stops, so
 * the message is answered as handled (TRUE) and anything else as not handled (0).
 */
#include <stdint.h>

#define EM_SETTABSTOPS 0xCB

intptr_t SendMessage(void *hwnd, unsigned int msg, intptr_t wparam, void *lparam)
{
	(void)hwnd; (void)wparam; (void)lparam;
	return msg == EM_SETTABSTOPS;
}

