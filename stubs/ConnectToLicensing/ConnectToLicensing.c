/* Stand-in for ConnectToLicensing.dll, the maker's native licensing library, which can't be had.
   It always refuses: every export returns false and writes no licence file. */
#include <stdbool.h>
#include <stdint.h>

bool CreateLicenseActivationRequestFile(const uint16_t *server, int n, const uint16_t *title, int m, const uint16_t *file, int j, int project) { return false; }
bool ActivatLicenseFile(const uint16_t *title, int n, int project) { return false; }
bool ShowLicenseFile(const uint16_t *title, int m) { return false; }
bool CreateLicenseXML(const uint16_t *server, int n, const uint16_t *title, int m, int project) { return false; }
