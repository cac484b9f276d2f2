/*
 * Stand-in for wininet.dll's InternetGetConnectedState, used because the Windows API cannot be
 * had here. The machine counts as connected through a LAN; the update server it reaches is the
 * one the program is pointed at.
 */
#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(int *description, int reserved)
{
	(void)reserved;
	*description = INTERNET_CONNECTION_LAN;
	return 1;
}
