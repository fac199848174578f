// Every file reaches PureMVC's Facade by its plain name, as the game's files use it with or without "using PureMVC.Patterns".
global using Facade = PureMVC.Patterns.Facade;
