// Stand-in for the Android host (the platform's part), not the app: namespaces every file uses.
global using Microsoft.Extensions.DependencyInjection;
global using Microsoft.Maui;
global using Microsoft.Maui.Controls;
global using Microsoft.Maui.Hosting;
