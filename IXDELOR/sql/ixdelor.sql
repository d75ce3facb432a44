-- Server database of the parts catalogue: the tables of ixdelorDataSet.xsd and the catalogue shipped in Resources/database.zip.
-- Load it into the database named by the connection string (ixdelorConnectionString).
SET NAMES utf8mb4;

DROP TABLE IF EXISTS `intemediate_poles`;
DROP TABLE IF EXISTS `locations`;
DROP TABLE IF EXISTS `trenches_elements`;
DROP TABLE IF EXISTS `trenches`;
DROP TABLE IF EXISTS `types_of_trenches`;
DROP TABLE IF EXISTS `suppliers`;
DROP TABLE IF EXISTS `units`;
DROP TABLE IF EXISTS `conductors`;
DROP TABLE IF EXISTS `blocks`;
DROP TABLE IF EXISTS `groups_of_elements`;
DROP TABLE IF EXISTS `types_of_dwgobjects`;
DROP TABLE IF EXISTS `specification_headings`;
DROP TABLE IF EXISTS `elements`;
DROP TABLE IF EXISTS `dwgobjects_links`;
DROP TABLE IF EXISTS `dwgobjects_elements`;
DROP TABLE IF EXISTS `dwgobjects`;
DROP TABLE IF EXISTS `standard_projects`;

CREATE TABLE `standard_projects` (
  `id` INT NOT NULL,
  `parent_id` INT,
  `number` VARCHAR(255),
  `name` VARCHAR(255),
  `image_index` INT,
  `create_subfolders` TINYINT(1),
  PRIMARY KEY (`id`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `dwgobjects` (
  `id` VARCHAR(255) NOT NULL,
  `id_standard_project` INT,
  `id_type` VARCHAR(255),
  `fullName` VARCHAR(255),
  PRIMARY KEY (`id`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `dwgobjects_elements` (
  `id_dwgobject` VARCHAR(255) NOT NULL,
  `id_element` VARCHAR(255) NOT NULL,
  `quantity` DOUBLE,
  `comment` VARCHAR(255),
  PRIMARY KEY (`id_dwgobject`, `id_element`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `dwgobjects_links` (
  `id_dwgobject` VARCHAR(255) NOT NULL,
  `link_url` VARCHAR(255) NOT NULL,
  `link_text` VARCHAR(255),
  PRIMARY KEY (`id_dwgobject`, `link_url`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `elements` (
  `id_element` VARCHAR(255) NOT NULL,
  `id_default_heading` INT,
  `id_group` INT,
  `longName` VARCHAR(255),
  `longName_en` VARCHAR(255),
  `code` VARCHAR(255),
  `code_BY` VARCHAR(255),
  `originFactory` VARCHAR(255),
  `unit` VARCHAR(255),
  `weight` DOUBLE,
  `price` DECIMAL(12,2),
  PRIMARY KEY (`id_element`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `specification_headings` (
  `id` INT NOT NULL,
  `heading` VARCHAR(255),
  `heading_en` VARCHAR(255),
  `order` INT,
  PRIMARY KEY (`id`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `types_of_dwgobjects` (
  `id_type` VARCHAR(255) NOT NULL,
  `group_name` VARCHAR(255),
  `group_name_en` VARCHAR(255),
  `id_heading` INT,
  `order` INT,
  `is_pole` TINYINT(1),
  PRIMARY KEY (`id_type`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `groups_of_elements` (
  `id_group` INT NOT NULL,
  `id_parent_group` INT,
  `group_name` VARCHAR(255),
  `group_name_en` VARCHAR(255),
  `use_in_lop` TINYINT(1),
  PRIMARY KEY (`id_group`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `blocks` (
  `blockName` VARCHAR(255) NOT NULL,
  PRIMARY KEY (`blockName`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `conductors` (
  `id_element` VARCHAR(255) NOT NULL,
  `id_type` VARCHAR(255),
  `multiplier` INT,
  `diameter` DOUBLE,
  `cross_section` DOUBLE,
  `elastic_module` DOUBLE,
  `alpha` DOUBLE,
  `Tmax` DOUBLE,
  `Tmax_annual` DOUBLE,
  `Tmax_annual_vib` DOUBLE,
  `clearance_pop` DOUBLE,
  `clearance_unpop` DOUBLE,
  PRIMARY KEY (`id_element`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `units` (
  `id_unit` VARCHAR(255) NOT NULL,
  `unit` VARCHAR(255),
  `unit_en` VARCHAR(255),
  PRIMARY KEY (`id_unit`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `suppliers` (
  `id_supplier` VARCHAR(255) NOT NULL,
  `RU` VARCHAR(255),
  `BY` VARCHAR(255),
  PRIMARY KEY (`id_supplier`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `types_of_trenches` (
  `id` VARCHAR(255) NOT NULL,
  `width` DOUBLE,
  `depth` DOUBLE,
  PRIMARY KEY (`id`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `trenches` (
  `id` VARCHAR(255) NOT NULL,
  `trenchType` VARCHAR(255),
  `tiltAngle` INT,
  PRIMARY KEY (`id`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `trenches_elements` (
  `id_trench` VARCHAR(255) NOT NULL,
  `id_element` VARCHAR(255) NOT NULL,
  `quantity` DOUBLE,
  `comment` VARCHAR(255),
  PRIMARY KEY (`id_trench`, `id_element`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `locations` (
  `id_location` VARCHAR(255) NOT NULL,
  `location` VARCHAR(255),
  `location_en` VARCHAR(255),
  PRIMARY KEY (`id_location`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `intemediate_poles` (
  `id` VARCHAR(255) NOT NULL,
  `depth` DOUBLE NOT NULL,
  `moment` DOUBLE,
  `length` DOUBLE,
  `area` DOUBLE,
  `aboveground_weight` DOUBLE,
  `flexure` DOUBLE,
  `beta` DOUBLE,
  `aerodynamic_coeff` DOUBLE,
  PRIMARY KEY (`id`, `depth`)
) DEFAULT CHARSET=utf8mb4;

INSERT INTO `standard_projects` (`id`, `parent_id`, `number`, `name`, `image_index`, `create_subfolders`) VALUES
  (1, 0, '1', 'Опоры ВЛИ 0,4 кВ', 1, 0),
  (2, 1, '1.1', 'Промежуточные опоры', 3, 1);

INSERT INTO `dwgobjects` (`id`, `id_standard_project`, `id_type`, `fullName`) VALUES
  ('П20-1', 2, 'pole', 'Промежуточная опора ВЛИ 0,4 кВ на стойке СВ95-3');

INSERT INTO `dwgobjects_elements` (`id_dwgobject`, `id_element`, `quantity`, `comment`) VALUES
  ('П20-1', 'СВ95-3', 1, NULL),
  ('П20-1', 'КГП-16', 1, NULL),
  ('П20-1', 'ES1500', 1, NULL),
  ('П20-1', 'F207', 1.5, 'крепление крюка');

INSERT INTO `dwgobjects_links` (`id_dwgobject`, `link_url`, `link_text`) VALUES
  ('П20-1', 'http://help-portal.example/docs/P20-1.pdf', 'Чертёж опоры П20-1');

INSERT INTO `elements` (`id_element`, `id_default_heading`, `id_group`, `longName`, `longName_en`, `code`, `code_BY`, `originFactory`, `unit`, `weight`, `price`) VALUES
  ('СИП-2 3х70+1х70', 3, 48, 'Провод СИП-2 3х70+1х70', 'ABC wire SIP-2 3x70+1x70', '10101', 'BY-10101', 'Кабельный завод', 'м', 0.985, 210.0),
  ('СИП-4 4х70', 3, 48, 'Провод СИП-4 4х70', 'ABC wire SIP-4 4x70', '10102', NULL, 'Кабельный завод', 'м', 0.88, 190.0),
  ('СИП-4 4х25', 3, 48, 'Провод СИП-4 4х25', 'ABC wire SIP-4 4x25', '10103', NULL, 'Кабельный завод', 'м', 0.35, 75.0),
  ('АС 50/8', 3, 49, 'Провод АС 50/8', 'Steel-reinforced aluminium wire AC 50/8', '10201', NULL, 'Кабельный завод', 'м', 0.195, 60.0),
  ('АПвПу2г 1х70/16-10', 3, 50, 'Кабель АПвПу2г 1х70/16-10', 'Cable APvPu2g 1x70/16-10', '10301', NULL, 'Кабельный завод', 'м', 0.9, 420.0),
  ('СВ95-3', 1, 10, 'Стойка железобетонная СВ95-3', 'Concrete pole shaft SV95-3', '20101', NULL, 'Завод ЖБИ', 'шт.', 750, 9500.0),
  ('КГП-16', 2, 11, 'Крюк КГП-16', 'Hook KGP-16', '30101', NULL, 'Завод арматуры', 'шт.', 0.4, 180.0),
  ('ES1500', 2, 11, 'Зажим поддерживающий ES1500', 'Suspension clamp ES1500', '30102', NULL, 'Завод арматуры', 'шт.', 0.2, 350.0),
  ('F207', 2, 11, 'Лента бандажная F207', 'Strapping band F207', '30103', NULL, 'Завод арматуры', 'м', 0.1, 40.0),
  ('Песок', 4, 12, 'Песок строительный', 'Building sand', '40101', NULL, 'Карьер', 'м³', 1600, 600.0),
  ('ЛСЭ-150', 4, 12, 'Лента сигнальная ЛСЭ-150', 'Warning tape LSE-150', '40102', NULL, 'Завод арматуры', 'м', 0.05, 15.0),
  ('ПЗК', 4, 12, 'Плита защитная кабельная ПЗК', 'Cable protection slab PZK', '40103', NULL, 'Завод ЖБИ', 'шт.', 2.5, 95.0);

INSERT INTO `specification_headings` (`id`, `heading`, `heading_en`, `order`) VALUES
  (0, 'Прочие материалы', 'Other materials', 9),
  (1, 'Опоры', 'Poles', 1),
  (2, 'Линейная арматура', 'Line fittings', 2),
  (3, 'Провода и кабели', 'Wires and cables', 3),
  (4, 'Материалы', 'Materials', 4);

INSERT INTO `types_of_dwgobjects` (`id_type`, `group_name`, `group_name_en`, `id_heading`, `order`, `is_pole`) VALUES
  ('pole', 'Опоры ВЛИ 0,4 кВ', '0.4 kV poles', 1, 1, 1),
  ('OHLwire', 'Провода ВЛИ 0,4 кВ', '0.4 kV overhead wires', 3, 2, 0),
  ('OHLwire10', 'Провода ВЛ 10 кВ', '10 kV overhead wires', 3, 3, 0),
  ('ucabel10', 'Кабели 10 кВ', '10 kV cables', 3, 4, 0),
  ('trench', 'Траншеи', 'Trenches', 4, 5, 0),
  ('other10', 'Прочее', 'Other', 0, 6, 0);

INSERT INTO `groups_of_elements` (`id_group`, `id_parent_group`, `group_name`, `group_name_en`, `use_in_lop`) VALUES
  (47, 0, 'Провода и кабели', 'Wires and cables', 0),
  (48, 47, 'Самонесущие изолированные провода', 'Self-supporting insulated wires', 0),
  (49, 47, 'Неизолированные провода', 'Bare wires', 0),
  (50, 47, 'Кабели 10 кВ', '10 kV cables', 0),
  (10, 0, 'Стойки опор', 'Pole shafts', 1),
  (11, 0, 'Арматура СИП', 'ABC fittings', 1),
  (12, 0, 'Материалы', 'Materials', 0);

INSERT INTO `blocks` (`blockName`) VALUES
  ('pole');

INSERT INTO `conductors` (`id_element`, `id_type`, `multiplier`, `diameter`, `cross_section`, `elastic_module`, `alpha`, `Tmax`, `Tmax_annual`, `Tmax_annual_vib`, `clearance_pop`, `clearance_unpop`) VALUES
  ('СИП-2 3х70+1х70', 'OHLwire', 1, 0.038, 7E-05, 62000000000, 2.3E-05, 8240, 6180, NULL, 5, 4),
  ('СИП-4 4х70', 'OHLwire', 1, 0.036, 0.00028, 63000000000, 2.3E-05, 12000, 9000, NULL, 5, 4),
  ('СИП-4 4х25', 'OHLwire', 1, 0.024, 0.0001, 63000000000, 2.3E-05, 4000, 3000, NULL, 5, 4),
  ('АС 50/8', 'OHLwire10', 3, 0.0096, 5.624E-05, 82500000000, 1.92E-05, 6524, 4893, 2250, 7, 6),
  ('АПвПу2г 1х70/16-10', 'ucabel10', 1, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);

INSERT INTO `units` (`id_unit`, `unit`, `unit_en`) VALUES
  ('шт.', 'шт.', 'pcs'),
  ('м', 'м', 'm'),
  ('м³', 'м³', 'm³');

INSERT INTO `suppliers` (`id_supplier`, `RU`, `BY`) VALUES
  ('Кабельный завод', 'АО «Кабельный завод»', 'ОАО «Кабельный завод»'),
  ('Завод ЖБИ', 'АО «Завод ЖБИ»', 'ОАО «Завод ЖБИ»'),
  ('Завод арматуры', 'ООО «Завод арматуры»', NULL),
  ('Карьер', 'Местный карьер', 'Местный карьер');

INSERT INTO `types_of_trenches` (`id`, `width`, `depth`) VALUES
  ('Т-1', 0.4, 1),
  ('Т-2', 0.6, 1);

INSERT INTO `trenches` (`id`, `trenchType`, `tiltAngle`) VALUES
  ('ТР-1', 'Т-1', 0),
  ('ТР-2', 'Т-2', 15);

INSERT INTO `trenches_elements` (`id_trench`, `id_element`, `quantity`, `comment`) VALUES
  ('ТР-1', 'ЛСЭ-150', 1, NULL),
  ('ТР-1', 'ПЗК', 2, NULL),
  ('ТР-2', 'ЛСЭ-150', 2, 'над каждым кабелем'),
  ('ТР-2', 'ПЗК', 4, NULL);

INSERT INTO `locations` (`id_location`, `location`, `location_en`) VALUES
  ('RU', 'Россия', 'Russia'),
  ('BY', 'Беларусь', 'Belarus');

INSERT INTO `intemediate_poles` (`id`, `depth`, `moment`, `length`, `area`, `aboveground_weight`, `flexure`, `beta`, `aerodynamic_coeff`) VALUES
  ('СВ95-3', 2, 30000, 9.5, 1.35, 560, 0.4, 0.8, 2),
  ('СВ95-3', 2.5, 30000, 9.5, 1.35, 560, 0.4, 0.8, 2),
  ('СВ105-5', 2.5, 50000, 10.5, 1.64, 850, 0.4, 0.8, 2),
  ('СВ105-5', 3, 50000, 10.5, 1.64, 850, 0.4, 0.8, 2);
