-- Tables of both label programs and the rows their lists need.
-- Make a database: sqlite3 labels.db < printlib/labels.sql
CREATE TABLE afl (Id INTEGER PRIMARY KEY, Project TEXT, EquipmentId TEXT, DangerLevel INTEGER, Category TEXT,
  Rating TEXT, WorkingDistance TEXT, Boundary TEXT, Vac TEXT, VacShock TEXT, Condition TEXT, Limited TEXT,
  Restricted TEXT, PPECategory TEXT, PPE TEXT, Assessed DATETIME);
CREATE TABLE nfpa (Id INTEGER PRIMARY KEY, Name TEXT, SignalWord TEXT, CAS TEXT, Health INTEGER, Fire INTEGER,
  Reactivity INTEGER, Specific TEXT, HealthHazards TEXT, OrganHazards TEXT, Comments TEXT, Images TEXT);
-- Texts of the arc-flash label by control name; danger1 and danger2 are the signal words of the
-- danger levels, several rows of one combo box its choices.
CREATE TABLE langtext (language TEXT, name TEXT, text TEXT);
CREATE TABLE ppe (id INTEGER PRIMARY KEY, name TEXT);
CREATE TABLE signalwords (word TEXT);
CREATE TABLE specifichazards (code TEXT);

INSERT INTO langtext VALUES
 ('English', 'danger1', 'DANGER'), ('English', 'danger2', 'WARNING'),
 ('English', 'lblHeading', 'Arc Flash and Shock Hazard' || char(10) || 'Appropriate PPE Required'),
 ('English', 'lblFlashProtection', 'Arc Flash Protection'),
 ('English', 'lblFlashHazCat', 'Flash Hazard Category'),
 ('English', 'lblIncidentEnergy', 'Incident Energy'),
 ('English', 'lblIncidentEnergyUnit', 'cal/cm²'),
 ('English', 'lblWorkingDistance', 'Working Distance'),
 ('English', 'lblFlashProtBoundary', 'Flash Protection Boundary'),
 ('English', 'lblShockProtection', 'Shock Protection'),
 ('English', 'lblLimAppBoundary', 'Limited Approach'),
 ('English', 'lblResAppBoundary', 'Restricted Approach'),
 ('English', 'lblPPEChecks', 'PPE Category'),
 ('English', 'lblEquipmentID', 'Equipment ID:'),
 ('English', 'lblDateOfAssessment', 'Date of Assessment:'),
 ('English', 'cmbVacShock', 'VAC shock hazard when cover is removed'),
 ('English', 'cmbVacShock', 'VDC shock hazard when cover is removed'),
 ('Spanish', 'danger1', 'PELIGRO'), ('Spanish', 'danger2', 'ADVERTENCIA'),
 ('Spanish', 'lblHeading', 'Peligro de Arco Eléctrico y Descarga' || char(10) || 'Se Requiere EPP Adecuado'),
 ('Spanish', 'lblFlashProtection', 'Protección contra Arco'),
 ('Spanish', 'lblFlashHazCat', 'Categoría de Riesgo'),
 ('Spanish', 'lblIncidentEnergy', 'Energía Incidente'),
 ('Spanish', 'lblIncidentEnergyUnit', 'cal/cm²'),
 ('Spanish', 'lblWorkingDistance', 'Distancia de Trabajo'),
 ('Spanish', 'lblFlashProtBoundary', 'Límite de Protección'),
 ('Spanish', 'lblShockProtection', 'Protección contra Descarga'),
 ('Spanish', 'lblLimAppBoundary', 'Aproximación Limitada'),
 ('Spanish', 'lblResAppBoundary', 'Aproximación Restringida'),
 ('Spanish', 'lblPPEChecks', 'Categoría de EPP'),
 ('Spanish', 'lblEquipmentID', 'Equipo:'),
 ('Spanish', 'lblDateOfAssessment', 'Fecha de Evaluación:'),
 ('Spanish', 'cmbVacShock', 'VCA peligro de descarga sin la cubierta'),
 ('Spanish', 'cmbVacShock', 'VCD peligro de descarga sin la cubierta');
INSERT INTO ppe (name) VALUES ('Hard hat'), ('Safety glasses'), ('Face shield'), ('Arc flash hood'),
 ('Hearing protection'), ('Arc-rated clothing'), ('Insulating gloves'), ('Leather gloves'), ('Leather shoes');
INSERT INTO signalwords VALUES ('DANGER'), ('WARNING');
INSERT INTO specifichazards VALUES ('W'), ('OX'), ('SA'), ('COR');
