/*
 * Carries a product category: its id, its title and an optional image string.
 */
using System;

namespace Api.Models
{
    /// <summary>
    /// A product category.
    /// </summary>
    public class CategoryModel
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = null!;

        public string? Image { get; set; }
    }
}
