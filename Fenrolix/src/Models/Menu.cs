/*
 * Menu entry holding a title, an image name, a view controller type and a command.
 */
using System;
using System.Windows.Input;

namespace Fenrolix.Models
{
    public class Menu
    {   
        public string Title { get; set; }
        public string ImageName { get; set; }
        public Type ViewControllerType { get; set; }
        public ICommand Command { get; set; }
    }
}
