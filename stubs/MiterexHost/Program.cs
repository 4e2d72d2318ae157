// Stand-in for the Android host (the platform's part), not the app: starts Miterex headless,
// prints each page it shows ("PAGE: LoginPage") and what the device did (ALERT:, SHARE:, ...),
// and stays until standard input closes.
using MiterexHost;

using var phone = new Phone().Start();
try { await phone.WaitForIdleAsync(); } catch (TimeoutException) { } // start settled, or still busy
await Console.In.ReadToEndAsync();
