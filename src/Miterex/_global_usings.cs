global using Microsoft.Maui.Controls;
